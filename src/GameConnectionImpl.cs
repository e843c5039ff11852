/*
 * Configures the game connection. It registers message processors for three IPC main commands, all
 * sharing GameStatics. It also builds shared-memory connection parameters from the process command
 * line. With fewer than 9 arguments, the base class's default parameters are used instead.
 */
using UnityEngine;

public class GameConnectionImpl : GameConnectionBase {
	protected override void initProcessorTable () {
		GameStatics gs = GameStatics.instance;
		m_msgProcessorTable.Add(GlobalFrame.IPC_MAIN_CONFIG, new IPCConfigProcessor(gs));
		m_msgProcessorTable.Add(GlobalFrame.IPC_MAIN_SOCKET, new IPCSocketProcessor(gs));
		m_msgProcessorTable.Add(GlobalFrame.IPC_MAIN_USER, new IPCUserProcessor(gs));
	}
	
	protected override GameConnectionInitParam getInitParam () {
		string[] commands = System.Environment.GetCommandLineArgs();
		
		DebugMsg.instance.appendMessage("CommandLine Args:");
		for (int i = 0, count = commands.Length ; i < count ; ++i) {
			DebugMsg.instance.appendMessage(@"$>" + commands[i]);
		}
		
		if (commands.Length < 9) {
			UnityEngine.Debug.Log("commands.Length < 9");
			return base.getInitParam();
		}
		
		// Index 0 is the program path. Indexes 1 to 3 describe the write channel, 4 to 6 the read
		// channel, and 7 the mapping size used by both.
		string p2w_mutex = commands[4];
		string p2w_ev = commands[5];
		string p2w_mm = commands[6];
		
		string w2p_mutex = commands[1];
		string w2p_ev = commands[2];
		string w2p_mm = commands[3];
		
		string memorySize = commands[7];
		
		RemoteConnectionParam param = new RemoteConnectionParam();
		RemoteConnectionParam p2wParam = new RemoteConnectionParam();
		p2wParam.addParam("mutexName", p2w_mutex);
		p2wParam.addParam("msgEventName", p2w_ev);
		p2wParam.addParam("fileMappingName", p2w_mm);
		p2wParam.addParam("fileMappingSize", memorySize);
		
		RemoteConnectionParam w2pParam = new RemoteConnectionParam();
		w2pParam.addParam("mutexName", w2p_mutex);
		w2pParam.addParam("msgEventName", w2p_ev);
		w2pParam.addParam("fileMappingName", w2p_mm);
		w2pParam.addParam("fileMappingSize", memorySize);

		// The p2w channel is read and the w2p channel is written.
		param.addParam("readParams", p2wParam);
		param.addParam("writeParams", w2pParam);
		
		return new GameConnectionInitParam(typeof(SharedMemoryRemoteConnection), RemoteConnectionType.SharedMemory, param);
	}
}
