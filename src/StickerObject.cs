/*
 * Spirals the object inward after SetSpiral: each frame Move puts it on a circle of radius
 * circleSize around the origin, lowers z by 0.1 per second and shrinks the radius by 0.5 per
 * second until it reaches zero.
 */
using UnityEngine;

public class StickerObject : MonoBehaviour {

    public float xPos;
    public float yPos;
    public float zPos;

    bool enableRun;

    float offsetX;
    float offsetY;

    float circleSpeed = 1.2f;
    float forwardSpeed = -0.1f;

    float circleSize = 4f;
    float circleGrowSpeed = 0.5f;

    void Awake()
    {
        xPos = circleSize;
        yPos = circleSize;
        zPos = forwardSpeed;

        enableRun = false;
    }

    void Move()
    {
        xPos = Mathf.Sin(Time.time * circleSpeed) * circleSize;
        yPos = Mathf.Cos(Time.time * circleSpeed) * circleSize;
        zPos += forwardSpeed * Time.deltaTime;
        circleSize -= (circleGrowSpeed * Time.deltaTime);        
        transform.position = new Vector3(xPos, yPos, zPos);      
    }

    void Update()
    {
        if (enableRun)
        {
            if (circleSize > 0)
            {
                
                Move();              
            }

        }        
    }

    public void SetSpiral(float size)
    {
        // Size 8 gives radius 4, so about 8 seconds of motion.
        circleSize = size / 2;
        transform.position = new Vector3(xPos, yPos, zPos);

        enableRun = true;
    }   
}
