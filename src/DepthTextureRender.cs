/*
 * Makes the main camera render a depth texture from the first frame.
 */
using UnityEngine;

public class DepthTextureRender : MonoBehaviour {

    void Start()
    {
        Camera.main.depthTextureMode = DepthTextureMode.Depth;
    }

    void Update()
    {

    }
}
