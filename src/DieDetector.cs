/*
 * Trigger zone that destroys falling cards; anything else entering it costs a life via
 * GameManager.OnDie.
 */
using UnityEngine;

namespace Arkanoid
{
    public class DieDetector : MonoBehaviour
    {
        public void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Card"))
                Destroy(other.gameObject.GetComponent<Card>().gameObject);
            else
            {
                GameManager.instance.OnDie();
            }
        }
    }
}
