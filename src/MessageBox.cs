/*
 * A singleton entry point: each show call creates a new GameObject carrying a MessageBox_mono and
 * forwards the arguments to it, after which the box object manages its own lifetime.
 */
using UnityEngine;

public class MessageBox  {
    private static readonly MessageBox c_instance;
    private static readonly byte[] c_staticLocker;

    private MessageBox()
    {
    }

    static MessageBox()
    {
        // A static constructor runs once per type, so the instance is built exactly once, and the
        // locker array exists before the lock uses it.
        c_staticLocker = new byte[0];
        if (c_instance == null)
        {
            lock (c_staticLocker)
            {
                if (c_instance == null)
                {
                    c_instance = new MessageBox();
                }
            }
        }
    }

    public static MessageBox instance
    {
        get
        {
            return c_instance;
        }
    }

    public void show(string title, string content, MessageBoxButtonMode buttonMode, string okTitle, MessageButtonClick okHandler = null, string cancelTitle = null, MessageButtonClick cancelHandler = null)
    {
        GameObject boxObject = new GameObject();
        // Random.value gives each box object a distinct-looking name.
        boxObject.name = string.Format("messagebox.{0}", Random.value);
        MessageBox_mono box = boxObject.AddComponent<MessageBox_mono>();
        box.show(title, content, buttonMode, okTitle, okHandler, cancelTitle, cancelHandler);
    }
}
