/*
 * Keeps one static table that maps message-type strings to a chain of handlers, so any script can
 * subscribe by name and later send a MessageEntity to every subscriber at once. The table is
 * shared by all callers until ClearMsgListener empties it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 消息中心
/// </summary>
public class MessageCenter : MonoBehaviour
{
    public delegate void DelMessageDelivery(MessageEntity msgEntity);

    private static Dictionary<string, DelMessageDelivery> _dicMessage = new Dictionary<string, DelMessageDelivery>();

    /// <summary>
    /// 注册消息
    /// </summary>
    /// <param name="messageType"></param>
    /// <param name="handler"></param>
    public static void AddMsgListener(string messageType, DelMessageDelivery handler)
    {
        if (!_dicMessage.ContainsKey(messageType))
        {
            _dicMessage.Add(messageType, null);
        }

        // Adding to the null entry starts the chain, and adding the same handler twice makes it
        // run twice for each dispatch.
        _dicMessage[messageType] += handler;
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    /// <param name="messageType"></param>
    /// <param name="handler"></param>
    public static void RemoveMsgListener(string messageType, DelMessageDelivery handler)
    {
        if (_dicMessage.ContainsKey(messageType))
        {
            // Removing the last handler leaves the key mapped to null, which DispatchMessage
            // skips.
            _dicMessage[messageType] -= handler;
        }
    }

    public static void ClearMsgListener()
    {
        if (_dicMessage != null)
        {
            _dicMessage.Clear();
        }
    }

    /// <summary>
    /// 分发消息
    /// </summary>
    /// <param name="messageType"></param>
    /// <param name="msgEntity"></param>
    public static void DispatchMessage(string messageType, MessageEntity msgEntity)
    {
        if (string.IsNullOrEmpty(messageType))
        {
            return;
        }

        DelMessageDelivery handler;
        // Unknown types and empty chains are ignored, and handlers run in the order they were
        // added.
        if (_dicMessage.TryGetValue(messageType, out handler) && handler != null)
        {
            handler(msgEntity);
        }
    }
}


public class MessageEntity
{
    public string Key;
    public object[] Value;

    public MessageEntity(string key = null, params object[] values)
    {
        Key = key;
        // With no extra arguments, Value stays null rather than an empty array.
        if (values.Length > 0)
        {
            Value = values;
        }
    }
}
