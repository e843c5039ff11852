/*
 * Static gameplay helpers. They pick a random animation config, check whether an animation name
 * exists, pause or resume gameplay systems together, and quit the application. They also keep a
 * shared count of mouse holders and sort a latency value into one of five network states.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLogicUtil
{

    //鼠标
    static int s_mouseCount = 0;

    public enum NetworkState_E
    {
        Network_Good = 0,
        Network_Normal = 1,
        Network_Poor = 2,
        Network_VeryPoor = 3,
        Network_Lag = 4
    }

    public static MonsterConfigItem.AniCfg RandAniCfg(List<MonsterConfigItem.AniCfg> list)
    {
        if (list == null)
        {
            Debug.LogError("error");
            return null;
        }
        if (list.Count == 0)
        {
            return null;
        }

        // The integer Random.Range excludes its maximum, so the index falls in [0, Count).
        int index = UnityEngine.Random.Range(0, list.Count);
        Com.Assert(index < list.Count,"rand error.");
        return list[index];
    }


    public static bool AniIsExist(Animation ani, string aniName)
    {
        if (ani == null)
        {
            Debug.LogError("error");
            return false;
        }

        // An empty name returns false without doing a lookup.
        if (aniName == string.Empty)
        {
            return false;
        }

        AnimationState aniState = null;
        aniState = ani[aniName];
        if (aniState == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Passing false sets the three pause flags, makes the bullet container's rigidbodies
    /// kinematic, stops weapon fire and pauses pullpar; passing true reverses each of these.
    /// </summary>
    public static void ActiveGame(bool active)
    {
        Com.PAUSE_STRIKE = !active;
        Com.PAUSE_ROU = !active;
        Com.PAUSE_MOVE = !active;

        GameObject bulletCon = GameObject.Find("bulletContainer");
        Com.Assert(bulletCon != null, "bulletContainer == null");

        UnityUtils.SetRigidBodyIsKinematic(bulletCon, !active);

        WeaponManager.StopFire = !active;

        if (active)
        {
            GameKernalObjects.s_pullpar.RestartPullar();
        }
        else
        {
            GameKernalObjects.s_pullpar.PausePullpar();
        }
    }

    public static void QuitGame(bool isTips)
    {
        MiscGUITips.s_isQuit = isTips;
        Application.Quit();
    }

    /// <summary>
    /// Each AddMouse needs a matching ReleaseMouse. The mouse counts as free only when the count is
    /// exactly zero.
    /// </summary>
    public static void AddMouse()
    {
        s_mouseCount++;
    }

    public static void ReleaseMouse()
    {
        s_mouseCount--;
    }

    public static bool IsMouseFree()
    {
        if (s_mouseCount == 0)
        {
            return true;
        }
        else if (s_mouseCount < 0)
        {
            // A negative count logs an error and still reports the mouse as not free.
            Debug.LogError("error IsMouseFree.");
        }

        return false;
    }

    /// <summary>
    /// Each threshold is strict: 0.8 gives VeryPoor, 0.4 gives Normal, and 0.2 or below gives Good.
    /// </summary>
    public static NetworkState_E computeNetworkState(float latency)
    {
        if (latency > 0.8f)
        {
            return NetworkState_E.Network_Lag;
        }
        else if (latency > 0.6f)
        {
            return NetworkState_E.Network_VeryPoor;
        }
        else if (latency > 0.4f)
        {
            return NetworkState_E.Network_Poor;
        }
        else if (latency > 0.2f)
        {
            return NetworkState_E.Network_Normal;
        }
        else
        {
            return NetworkState_E.Network_Good;
        }
    }
}
