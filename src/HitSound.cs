/*
 * Plays a random clip from randAudio on collisions whose relative speed reaches
 * sqrt(3)*maxThreshold, about 0.173 at the default 0.1.
 */
using UnityEngine;

public class HitSound : MonoBehaviour
{

    public AudioClip[] randAudio;
    public float maxThreshold = 0.1f;

    void OnCollisionEnter(Collision other)
    {
        if ((other.relativeVelocity - Vector3.zero).sqrMagnitude >= (Vector3.one * maxThreshold).sqrMagnitude)
        {
            audio.clip = randAudio[Random.Range(0, randAudio.Length)];
            audio.Play();
        }
    }


}
