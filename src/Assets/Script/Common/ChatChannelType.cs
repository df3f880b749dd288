/*
 * Chat channel: the current room or the whole world.
 */
using UnityEngine;

public enum ChatChannelType
{
    Room,
    World,
}
