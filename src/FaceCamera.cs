/*
 * While running, turns the object each frame to face the main camera in the horizontal plane. The
 * loop starts when BecameVisible is called and stops on BecameInvisible, both by coroutine name.
 */
using UnityEngine;
using System.Collections;

public class FaceCamera : MonoBehaviour {

    Transform trans;
    Transform cam;

    void Start()
    {
        trans = transform;
        cam = Camera.main.transform;
    }

    public void BecameVisible()
    {
        StartCoroutine("FaceToCamera");
    }

    public void BecameInvisible()
    {
        StopCoroutine("FaceToCamera");
    }

    IEnumerator FaceToCamera()
    {
        while (true)
        {
            Vector3 dir = Utils.FlattenY(cam.position - trans.position);
            trans.forward = dir;
            yield return null;
        }
        
    }
}
