/*
 * A first-in, first-out queue of commands. doNextRequest removes the first command before calling
 * exec, and does nothing when the queue is empty. Inserting at position 0 makes a command run
 * next.
 */
using System.Collections.Generic;

public class RequestQueue
{
    private List<IRequestCommand> m_requests;


    public RequestQueue()
    {
        m_requests = new List<IRequestCommand>();
    }


    public void addRequest(IRequestCommand command)
    {
        m_requests.Add(command);
    }


    public void insertRequest(int pos, IRequestCommand command)
    {
        m_requests.Insert(pos, command);
    }


    public int requestCount()
    {
        return m_requests.Count;
    }


    public void doNextRequest()
    {
        if (m_requests.Count <= 0)
        {
            return;
        }

        IRequestCommand request = m_requests[0];
        m_requests.RemoveAt(0);
        request.exec();
    }


    public bool isEmpty()
    {
        return m_requests.Count == 0;
    }
}
