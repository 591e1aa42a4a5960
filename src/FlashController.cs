/*
 * Flickers a set of flash objects. Once at least 0.01 seconds have accumulated, it turns every
 * flash off, then may light one chosen at random. The timer is reset to zero after each flicker.
 */
using UnityEngine;

public class FlashController : MonoBehaviour
{
    public GameObject[] flashes;
    public bool isOpposite;

    private float elapsedTime;

    void Update()
    {
        // Forces the local y rotation to 180 every frame, overriding any other rotation on that
        // axis.
        if (isOpposite)
        {
            Vector3 angle = transform.localEulerAngles;

            angle.y = 180;

            transform.localEulerAngles = angle;
        }

        if (elapsedTime >= 0.01f)
        {
            for (int i = 0; i < flashes.Length; i++)
            {
                if (flashes[i].activeInHierarchy)
                {
                    flashes[i].SetActive(false);
                }
            }
            int rand = Random.Range(0, flashes.Length);
            if (flashes[rand].activeInHierarchy)
            {
                flashes[rand].SetActive(false);
            }
            else if (Random.Range(0, 5) >= 3)
            {
                flashes[rand].SetActive(true);
            }

            elapsedTime = 0;
        }
        else
        {
            elapsedTime += Time.deltaTime;
        }
    }
}
