/// <summary>
/// Carries an integer event type, the node that raised the event and the node currently handling it
/// as it bubbles. AUIType holds the type codes, which are dictionary keys in the dispatcher and so
/// must stay distinct. Listeners are delegates that take the event.
/// </summary>
public class AUIEvent
{
    public static class AUIType
    {
        // added or not
        public const int ADDED_TO_STAGE          = 102;
        public const int REMOVED_FROM_STAGE      = 103;

        // mouse
        public const int MOUSE_MOVE              = 1;
        public const int MOUSE_IN                = 2;
        public const int MOUSE_OUT               = 3;
        public const int MOUSE_LEFT_DOWN         = 4;
        public const int MOUSE_LEFT_UP           = 5;
        public const int MOUSE_RIGHT_DOWN        = 6;
        public const int MOUSE_RIGHT_UP          = 7;
        public const int MOUSE_LEFT_DBLCLICK     = 8;
        public const int MOUSE_RIGHT_DBLCLICK    = 9;
        public const int MOUSE_CLICK             = 100;
    }

    public delegate void AUIEventListener(AUIEvent auiEvent);

    // members
    private int                 m_eventType;
    private AUIDisplayObject    m_target;        // where this event be dispatched
    private AUIDisplayObject    m_currentTarget; // object where the event was processed

    // public functions
    public AUIEvent(int eventType, AUIDisplayObject targetObject)
    {
        m_eventType     = eventType;
        m_target        = targetObject;
        // Starts equal to target; AUIDisplayObject.dispatchEvent overwrites it at each level of
        // bubbling.
        m_currentTarget = m_target;
    }

    public int eventType
    {
        get
        {
            return m_eventType;
        }

        set
        {
            // Changing the type after creation changes which listeners later levels of bubbling
            // call, since each dispatcher looks up listeners by this value.
            m_eventType = value;
        }
    }

    public AUIDisplayObject target
    {
        get
        {
            return m_target;
        }
    }

    public AUIDisplayObject currentTarget
    {
        get
        {
            return m_currentTarget;
        }

        set
        {
            m_currentTarget = value;
        }
    }
};
