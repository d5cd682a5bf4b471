/*
 * Serializable data for one talk trigger, edited in the Inspector: the animation name that starts
 * a talk switch, plus the animations to play for a normal talk and for a yell.
 */
namespace Elsewhere.UI
{
    using System;
    using UnityEngine;

    /// <summary>
    /// 단일 talk 트리거의 설정 데이터.
    /// </summary>
    [Serializable]
    public class TalkEntry
    {
        [Tooltip("이 애니메이션이 재생 중일 때 talk 전환을 시도합니다. SkeletonAnimation 트랙 0의 Animation.Name과 정확히 일치해야 합니다.")]
        public string triggerAnimName;

        [Tooltip("default talk 시 재생할 애니메이션. (Show Dialogue / SpeechBubble)")]
        public string talkAnimName;

        [Tooltip("yell 시 재생할 애니메이션. (SpeechBubbleYelling) 비워두면 talkAnimName을 사용합니다.")]
        public string yellAnimName;
    }
}
