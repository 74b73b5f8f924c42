/*
 * Destroys its GameObject on the first frame in which every ParticleSystem on it or its children
 * reports stopped.
 */
using UnityEngine;

public class ParticleAutoDestruction : MonoBehaviour
{
    private ParticleSystem[] particleSystems;

    void Start()
    {
        // 获取粒子特效的 Particle System 组件
        particleSystems = GetComponentsInChildren<ParticleSystem>();
        Debug.Log("particleSystems count" + particleSystems.Length);
    }

    void Update()
    {
        // The flag starts true, so an empty array counts as all stopped and the object is
        // destroyed on its first Update.
        bool allStopped = true;
        int indexElement = 0;
        foreach (var particleSystem in particleSystems)
        {
            if(particleSystem.isStopped == false){
                allStopped = false;
                indexElement++;
                Debug.Log("allStopped" + indexElement);
            }            
        }

        if (allStopped)
        {
            // 当粒子特效播放完成时销毁当前游戏对象
            Destroy(gameObject);
        }
    }
}
