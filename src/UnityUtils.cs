/*
 * Static helpers for Unity objects: they toggle renderers, colliders and rigidbodies on an object
 * and its children, decode packed 32-bit colors, switch NGUI image buttons between a disabled look
 * and normal sprites, log system info and parse comma-separated vectors. Each method is
 * independent, with no shared state.
 */
using UnityEngine;
using System;
public class UnityUtils {

    /// <summary>
    /// GetComponentsInChildren includes the object itself but, by default, skips inactive children,
    /// so renderers on inactive children keep their current state.
    /// </summary>
    public static void setVisibility(GameObject targetObject, bool visible)
    {
        // Get all renderer components from the object
        Renderer[] renderers = targetObject.GetComponentsInChildren<Renderer>();
        
        // Loop through the found renderers and enable or disable them
        foreach(Renderer renderer in renderers)
        {
            renderer.enabled = visible;
        }
    }

    public static void SetCollider(GameObject obj,bool enable){
        Collider[] colliders = obj.GetComponentsInChildren<Collider>();
        foreach(Collider collider in colliders)
        {
            collider.enabled = enable;
        }
    }

    public static void SetRigidBodyIsKinematic(GameObject obj,bool enable){
      
        Rigidbody[] rigidbodys = obj.GetComponentsInChildren<Rigidbody>();
        foreach(Rigidbody body in rigidbodys)
        {
            // Gravity is the inverse of kinematic, so true freezes the bodies under scripted
            // control and false lets them fall.
            body.useGravity = !enable;
            body.isKinematic = enable;
        }
        Debug.Log("SetRigidBodyIsKinematic"+enable);
        
    }

    public static void SetRigidBody(GameObject obj,bool enable){
      
        Collider[] colliders = obj.GetComponentsInChildren<Collider>();
        foreach(Collider collider in colliders)
        {
            if(enable)
            {
                // Enabling adds a kinematic, gravity-free Rigidbody only where a collider's object
                // has none; existing Rigidbodies keep their settings.
                Rigidbody rigidbody = collider.gameObject.GetComponent<Rigidbody>();
                if(rigidbody == null)
                {
                    rigidbody = collider.gameObject.AddComponent<Rigidbody>();
                    rigidbody.isKinematic= true;
                    rigidbody.useGravity= false;
                }
            }
            else
            {
                if(collider.rigidbody!= null)
                {
                    // Destroy takes effect at the end of the frame, so the Rigidbody is still
                    // present for the rest of this frame.
                    UnityEngine.Object.Destroy(collider.rigidbody);
                }
            }
        }
    }

    public static Color parseColor(uint input)
    {
        // Reads the value as ARGB bytes, for example 0x80FF0000 gives r=1, g=0, b=0,
        // a=128/255≈0.502.
        return new Color((float)((input>>16) & 0xff)/255,(float)((input>>8) & 0xff)/255,(float)(input & 0xff)/255,(float)((input>>24) & 0xff)/255);
    }

    public static Color parseSolidColor(uint input)
    {
        // Same RGB decoding, but the top byte is ignored and alpha is always 1.
        return new Color((float)((input>>16) & 0xff)/255,(float)((input>>8) & 0xff)/255,(float)(input & 0xff)/255,1.0f);
    }

    public static Color parseSolidColorBGR(uint input)
    {
        // The low byte is red here, so 0x0000FF gives r=1, g=0, b=0.
        return new Color((float)(input & 0xff)/255,(float)((input>>8) & 0xff)/255,(float)((input>>16) & 0xff)/255,1.0f);
    }

    public static void OutputSystemInfo()
    {
        string info = SystemInfo.operatingSystem + " "+SystemInfo.processorType + " " +SystemInfo.processorCount +" momorySize:" +SystemInfo.systemMemorySize
            +" Graphics: "+ SystemInfo.graphicsDeviceName+ " vendor: "
            + SystemInfo.graphicsDeviceVendor+ " momorySize: " +SystemInfo.graphicsMemorySize+ " " +SystemInfo.graphicsDeviceVersion;
        Debug.Log(info);
    }

    /// <summary>
    /// Gives all three states the pressed sprite so the button looks the same whatever the pointer
    /// does; with a null name, the current pressed sprite is used.
    /// </summary>
    public static void SetImageButtonInvalid(UIImageButton btn, string invalidSpriteName = null)
    {
        if (btn == null)
        {
            Debug.LogError("SetImageButtonInvalid error.");
            return;
        }
        if (invalidSpriteName!=null)
        {
            btn.pressedSprite = invalidSpriteName;
        }
        btn.normalSprite = btn.pressedSprite;
        btn.hoverSprite = btn.pressedSprite;
        btn.target.spriteName = btn.pressedSprite;
    }

    public static void SetImageButtonValid(UIImageButton btn, string normalSprite,string hoverSprite ,string pressedSprite)
    {
        if (btn == null)
        {
            Debug.LogError("SetImageButtonValid error.");
            return;
        }
        btn.normalSprite = normalSprite;
        btn.hoverSprite = hoverSprite;
        btn.pressedSprite = pressedSprite;
        btn.target.spriteName = normalSprite;
    }

    /// <summary>
    /// For example "1,2.5,-3" yields (1, 2.5, -3), while "1,2" fails the count check. On failure,
    /// components parsed before the bad one stay set in vec3; a null string returns false without
    /// logging.
    /// </summary>
    public static bool ParseVector3(string str, out Vector3 vec3)
    {
        vec3 = Vector3.zero;

        if (str == null)
        {
            return false;
        }

        string[] arr = str.Split(',');
        if (arr.Length != 3)
        {
            Debug.LogError("Sparse Vector3 error");
            return false;
        }

        // float.TryParse uses the current culture, so decimal separators follow the device locale.
        if (!float.TryParse(arr[0], out vec3.x))
        {
            Debug.LogError("Sparse Vector3 TryParse x error");
            return false;
        }

        if (!float.TryParse(arr[1], out vec3.y))
        {
            Debug.LogError("Sparse Vector3 TryParse y error");
            return false;
        }

        if (!float.TryParse(arr[2], out vec3.z))
        {
            Debug.LogError("Sparse Vector3 TryParse z error");
            return false;
        }
        return true;
    }
    

}
