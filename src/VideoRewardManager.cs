/*
 * Keeps two video reward values in memory only: whether the less-damage reward video was seen, and
 * a count for the end of a level. Initialize resets only the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardManager : MonoBehaviour {

    bool videoRewardForLessDamageHasSeen;
    int endLevelNumberOfVideoRewardSeen;


    public void InitializeVideoRewardManager()
    {
        videoRewardForLessDamageHasSeen = false;
    }

    public bool GetVideoRewardForLessDamageWasSeen()
    {
        return videoRewardForLessDamageHasSeen;
    }

    public void SetVideoRewardForLessDamageWasSeen(bool value)
    {
        videoRewardForLessDamageHasSeen = value;
    }

    public int GetEndLevelNumberOfVideoRewardSeen()
    {
        return endLevelNumberOfVideoRewardSeen;
    }

    public void SetEndLevelNumberOfVideoRewardSeen(int value)
    {
        endLevelNumberOfVideoRewardSeen = value;
    }

}
