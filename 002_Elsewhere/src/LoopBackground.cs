using UnityEngine;

public class LoopBackground : MonoBehaviour
{
    /// <summary>
    /// Speed is in units per second. If resetToX is not greater than resetAtX, the reset happens
    /// every frame.
    /// </summary>
    public float scrollSpeed = 2f;
    public float resetAtX;   // 이동할 X 지점
    public float resetToX;   // 위치 재설정의 X 좌표 지점

    void Update()
    {
        // 왼쪽으로 계속 이동
        transform.position += Vector3.left * scrollSpeed * Time.deltaTime;

        // resetAtX 보다 작아질 경우 위치 재설정
        if (transform.position.x <= resetAtX)
        {
            Vector3 pos = transform.position;
            pos.x = resetToX;
            transform.position = pos;
        }
    }
}
