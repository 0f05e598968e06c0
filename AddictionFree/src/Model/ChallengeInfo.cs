/*
 * Holds one challenge's duration, title and reward id; the setters are private, so the values stay
 * fixed once the constructor has run.
 */
using System;

namespace AddictionFree.Model
{
    public class ChallengeInfo
    {
        public ChallengeInfo(TimeSpan duration, string title, int rewardId)
        {
            Duration = duration;
            Title = title;
            RewardId = rewardId;
        }

        public TimeSpan Duration { get; private set; }

        public string Title { get; private set; }

        public int RewardId { get; private set; }
    }
}
