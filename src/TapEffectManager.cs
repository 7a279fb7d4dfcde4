/*
 * On each release of the primary mouse button, moves the particle system to the tapped point ten
 * units in front of the camera and emits 100 particles there.
 */
using UnityEngine;

public class TapEffectManager : MonoBehaviour 
{
    [SerializeField] private ParticleSystem tapEffect;
    [SerializeField] private Camera _camera;


    private void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // スクリーン座標からワールド座標へ
            // カメラからプレーンの距離で調整
            Vector3 mousePosToWorldSpace = _camera.ScreenToWorldPoint(Input.mousePosition + Vector3.forward * 10f);

            tapEffect.transform.position = mousePosToWorldSpace;
            tapEffect.Emit(100);
        }
    }
}
