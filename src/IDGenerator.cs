/// <summary>
/// Returns ids 1, 2, 3 and so on. After int.MaxValue the counter wraps negative and restarts at 1,
/// so every id is positive.
/// </summary>
public class IDGenerator
{
    private int m_currentId;

    public IDGenerator()
    {
        m_currentId = 1;
    }


    public int nextId()
    {
        int nextId = m_currentId;
        ++m_currentId;
        if (m_currentId < 0)
        {
            m_currentId = 1;
        }

        return nextId;
    }
}
