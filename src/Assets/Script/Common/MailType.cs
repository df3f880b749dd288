/*
 * Mail origin: sent either by the system or by a friend.
 */
using UnityEngine;

public enum MailType
{
    SystemMail,
    FriendMail
}
