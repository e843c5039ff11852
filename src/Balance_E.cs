/*
 * The four steps of a balance exchange, in declared order: none, request, reply, finished.
 */
using UnityEngine;
using LitJson;

public enum Balance_E
{
    BalNone,
    BalRequest,
    BalReply,
    BalFinished
}
