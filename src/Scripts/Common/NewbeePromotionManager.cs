/*
 * Keeps newbie promotion events keyed by sevenEventId. Init builds the dictionary and sets isInit,
 * and UpdateEvents then adds or replaces whole entries. The login and mission getters filter by
 * the sevenEventType string and sort by seq.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewbeePromotionManager {

    public bool isInit;

    /// <summary>
    /// Created only by Init, and only when it gets a non-empty array.
    /// </summary>
    Dictionary<string, NewbeePromotionInfo> eventList;

    public void Init(NewbeePromotionInfo[] events) {
        // An empty array leaves eventList unset and isInit false. A repeated sevenEventId makes
        // Dictionary.Add throw.
        if (events.Length > 0) {
            eventList = new Dictionary<string, NewbeePromotionInfo>();
            foreach (NewbeePromotionInfo e in events) {
                eventList.Add(e.sevenEventId, e);
            }
            isInit = true;
        }
    }


    public NewbeePromotionInfo[] GetAllLoginEvent() {
        return getEventByType(NewbeePromotionEventType.Login);
    }

    public NewbeePromotionInfo[] GetAllMissionEvent() {
        return getEventByType(NewbeePromotionEventType.Mission);
    }

    public bool IsHaveEvent(string eventId, out NewbeePromotionInfo info) {
        if (eventList.Count > 0) {
            if (eventList.ContainsKey(eventId)) {
                info = eventList[eventId];
                return true;
            }
        }
        // A miss gives a new empty info, not null.
        info = new NewbeePromotionInfo();
        return false;
    }

    public void UpdateEvents(NewbeePromotionInfo[] events) {
        // Updates that arrive before a successful Init are dropped.
        if (!isInit) return;
        foreach (NewbeePromotionInfo e in events) {
            if (eventList.ContainsKey(e.sevenEventId)) {
                eventList[e.sevenEventId] = e;
            } else {
                eventList.Add(e.sevenEventId, e);
            }
        }
    }

    NewbeePromotionInfo[] getEventByType(NewbeePromotionEventType type) {
        // Login maps to SEVENLOGIN and Mission to SEVENDROPFISH; any other value falls back to
        // SEVENLOGIN.
        string typeStr = "SEVENLOGIN";
        switch (type) {
            case NewbeePromotionEventType.Login:
                typeStr = "SEVENLOGIN";
                break;
            case NewbeePromotionEventType.Mission:
                typeStr = "SEVENDROPFISH";
                break;
        }
        List<NewbeePromotionInfo> newbeePromotionEvents = new List<NewbeePromotionInfo>();
        if (eventList.Count > 0) {
            foreach (KeyValuePair<string, NewbeePromotionInfo> e in eventList) {
                if (e.Value.sevenEventType == typeStr) {
                    newbeePromotionEvents.Add(e.Value);
                }
            }
        }
        newbeePromotionEvents.Sort(np);
        return newbeePromotionEvents.ToArray();
    }

    /// <summary>
    /// Ascending by seq. List.Sort is not stable, so events with equal seq have no fixed order.
    /// </summary>
    static System.Comparison<NewbeePromotionInfo> np = (NewbeePromotionInfo a,NewbeePromotionInfo b) => {
        return a.seq.CompareTo(b.seq);
    };

}
