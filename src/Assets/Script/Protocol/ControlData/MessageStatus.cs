/*
 * Tracks one status per network message type: AddMessage registers an unassigned entry,
 * AssignMessage records the error code from a reply, and GetMessageStatus polls it, removing the
 * entry the first time it is found assigned.
 */
using System.Collections.Generic;

public class MessageStatus
{
    private Dictionary<NetMessageType, MessageWithErrorCode> MessageStatusList;

    public MessageStatus()
    {
        MessageStatusList = new Dictionary<NetMessageType, MessageWithErrorCode>();
    }

    /// <summary>
    /// Deleting first stops Dictionary.Add from throwing on a duplicate, so adding again resets the
    /// entry to SUCCESS and unassigned.
    /// </summary>
    public MessageWithErrorCode AddMessage(NetMessageType type)
    {
        DeleteMessage(type);
        MessageWithErrorCode info = new MessageWithErrorCode(type, ErrorDefine.SUCCESS);
        MessageStatusList.Add(type, info);
        return info;
    }

    public void AssignMessage(NetMessageType type, ErrorDefine error)
    {
        MessageWithErrorCode info;
        if (MessageStatusList.ContainsKey(type))
        {
            info = MessageStatusList[type];
        }
        else
        {
            // An assignment for a type that was never added still creates an entry, so a later
            // poll finds it.
            info = AddMessage(type);
        }

        info.assignStatus(error);
    }

    /// <summary>
    /// Returns true only for an assigned entry and then removes it, so a second poll returns false
    /// with SUCCESS.
    /// </summary>
    public bool GetMessageStatus(NetMessageType type, out ErrorDefine error)
    {
        error = ErrorDefine.SUCCESS;
        if (MessageStatusList.ContainsKey(type))
        {
            MessageWithErrorCode info = MessageStatusList[type];
            error = info.messageError;
            if (info.isAssign)
            {
                DeleteMessage(type);
                return true;
            }
            return false;
        }
        return false;
    }

    public void DeleteMessage(NetMessageType type)
    {
        if (MessageStatusList.ContainsKey(type))
        {
            MessageStatusList.Remove(type);
        }
    }
}

public class MessageWithErrorCode
{
    public NetMessageType messageType;
    public ErrorDefine messageError;
    public bool isAssign;

    public MessageWithErrorCode(NetMessageType type, ErrorDefine error = ErrorDefine.SUCCESS)
    {
        messageType = type;
        messageError = error;
        isAssign = false;
    }

    public void assignStatus(ErrorDefine error)
    {
        messageError = error;
        isAssign = true;
    }
}
