/*
 * Plays a hit feedback and a camera feedback together at this object's position when
 * PlayHitEffects is called, logging each call.
 */
using UnityEngine;
using MoreMountains.Feedbacks;
using DG.Tweening;
using UnityEngine.UI;


public class FeelFeedbackHolder : MonoBehaviour
{
    public MMF_Player hitFeedback;
    public MMF_Player cameraFeedback;
    
    public void PlayHitEffects() // 타격 이펙트 표시
    {
        Debug.Log("<color=red>[FeelFeedback]</color> 타격 피드백 함수 호출됨");
        hitFeedback?.PlayFeedbacks(transform.position);
        cameraFeedback?.PlayFeedbacks(transform.position);
    }
}
