/*
 * A falling power-up card that picks a random PowerUpType on Start and colours its sprite to
 * match. When Player catches it, PickUp plays a sound, hides the card at once and destroys it a
 * second later.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Arkanoid
{
    public class Card : MonoBehaviour
    {
        private PowerUpType type;
        public PowerUpType GetPowerUpType => type;

        private void Start()
        {
            // The integer Random.Range excludes its upper bound, giving 0 to 5, one value per enum
            // member.
            type = (PowerUpType)Random.Range(0, 6);
            ChangeColor(GetComponentInChildren<SpriteRenderer>());
        }

        public void ChangeColor(SpriteRenderer renderer)
        {
            Color color = Color.white;
                switch (type)
                {
                    case PowerUpType.SpeedUpBall:
                        color = Color.blue;
                        break;
                    case PowerUpType.SpeedDownBall:
                        color = Color.red;
                        break;
                    case PowerUpType.SpeedUpPlayer:
                        color = Color.green;
                        break;
                    case PowerUpType.SpeedDownPlayer:
                        color = Color.yellow;
                        break;
                    case PowerUpType.Crecer:
                        color = Color.cyan;
                        break;
                    case PowerUpType.Encoger:
                        color = Color.magenta;
                        break;
                }
                renderer.color = color;
        }

        public IEnumerator PickUp()
        {
            GetComponent<AudioSource>().Play();
            gameObject.GetComponentInChildren<SpriteRenderer>().gameObject.SetActive(false);
            // With the collider off, the hidden card cannot trigger again while its sound plays.
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            // The object is kept for a second so its AudioSource can play before Destroy.
            yield return new WaitForSeconds(1f);
            Destroy(gameObject);
        }
    }
}
