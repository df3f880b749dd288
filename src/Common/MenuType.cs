/*
 * In-game menu entries: battery select and upgrade, chat, setting, exit.
 */
using UnityEngine;

public enum MenuType
{
    SelectBattery,
    BatteryUpgrade,
    Chat,
    Setting,
    Exit,
}
