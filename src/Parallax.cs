/*
 * Scrolls a repeating background layer. Each frame it moves the main camera right by camSpeed,
 * places this sprite at a fraction of the camera's x, and moves its anchor by one sprite width
 * when the camera passes it.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    private float length;
    private float StartPos;
    private Transform cam;
    public float ParallaxEffect;
    public float camSpeed;

    void Start()
    {
        StartPos = transform.position.x;

        length = GetComponent<SpriteRenderer>().bounds.size.x;
        cam = Camera.main.transform;
    }

    void Update()
    {
        // With ParallaxEffect 0.3 and the camera at x 10, the layer sits 3 units right of StartPos
        // and the wrap check uses 7.
        float relativeCameraX = (cam.position.x * (1 - ParallaxEffect));
        float distancia = (cam.position.x * ParallaxEffect);

        cam.position += new Vector3(camSpeed * Time.deltaTime, 0);

        transform.position = new Vector3(StartPos + distancia, transform.position.y, transform.position.z);

        if (relativeCameraX > StartPos + length)
        {
            StartPos += length;
        }
        else if (relativeCameraX < StartPos - length)
        {
            StartPos -= length;
        }
    }
}
