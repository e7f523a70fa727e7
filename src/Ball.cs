using System.Collections;
using UnityEngine;

namespace Arkanoid
{
    /// <summary>
    /// Served by Player; breaks the bricks it touches and flies at its speed, which power-ups change.
    /// </summary>
    public class Ball : MonoBehaviour
    {
        public float speed = 6f;

        private Rigidbody2D _rb;
        private Vector3 _servePosition;
        private Vector2 _serveDirection;

        private void Awake()
        {
            _rb = GetComponent<Rigidbody2D>();
        }

        private void FixedUpdate()
        {
            _rb.velocity = _rb.velocity.normalized * speed;
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            var brick = collision.gameObject.GetComponent<Brick>();
            if (brick != null)
                StartCoroutine(GameManager.instance.OnBrickCollided(brick));
        }

        public void Launch(Vector2 direction)
        {
            _servePosition = transform.position;
            _serveDirection = direction;
            _rb.velocity = direction.normalized * speed;
        }

        public IEnumerator ResetPosition()
        {
            _rb.velocity = Vector2.zero;
            transform.position = _servePosition;
            yield return new WaitForSeconds(2f);
            Launch(_serveDirection);
        }
    }
}
