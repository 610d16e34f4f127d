/*
 * Shows and stacks mission panels on the GUI in response to game events. Each Mission pairs a
 * start event and an end event with a MissionAnimation. A start event activates its panel and adds
 * it to the active list; an end event erases the panel and removes it. Each change restacks the
 * active panels downward from the GUI's mission anchor. Start replays the start event of every
 * mission whose panel is already active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MissionManager : MonoBehaviour
{
    public const float spaceY = 1.2f;

    public Mission[] missions;

    protected GUIManager gui;

    protected List<Mission> activeMissions = new List<Mission>();

    void Start()
    {
        gui = FindObjectOfType<GUIManager>();

        foreach (Mission m in missions)
        {
            if (m.mission.gameObject.activeSelf)
            {
                SetMission(m.startEvent);
            }
        }
    }

    public void SetMission(string gameEvent)
    {
        foreach (Mission m in missions)
        {
            // The start match is tested first, so an event that is both the start and the end of
            // one mission only starts it.
            if(m.startEvent == gameEvent)
            {
                m.mission.gameObject.SetActive(true);

                // A repeated start event keeps the mission once in the list.
                if (!activeMissions.Contains(m))
                    activeMissions.Add(m);

                OrderMissions();
            }
            else
            if(m.endEvent == gameEvent)
            {
                m.mission.Erase();

                activeMissions.Remove(m);

                OrderMissions(false);
            }
        }
    }

    /// <summary>
    /// Panels are placed spaceY units apart in list order. When forced, they snap to their slot at
    /// once; otherwise only their destination is updated and their current position is left as is.
    /// </summary>
    protected void OrderMissions(bool forced = true)
    {
        Vector3 newPos = gui.missionPos.localPosition;

        foreach(Mission m in activeMissions)
        {
            if (m != null)
            {
                m.mission.transform.parent = gui.transform;
                if (forced)
                {
                    m.mission.transform.localPosition = newPos;
                    m.mission.transform.localRotation = Quaternion.identity;
                }
                m.mission.SetDestination(newPos);
                newPos.y -= spaceY;
            }
        }
    }

    public bool isActive(string missionName)
    {
        foreach(Mission m in activeMissions)
        {
            // Matches on the Mission's name field.
            if(m.name == missionName) return true;
        }

        return false;
    }

    [Serializable]
    public class Mission
    {
        public string name;
        public string startEvent;
        public string endEvent;
        public MissionAnimation mission;
    }
}
