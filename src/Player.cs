/*
 * Paddle moved by the horizontal input axis or by dragging with the mouse. For its first 2 seconds
 * a fixed joint holds the ball; it is then released and launched, and the countdown starts.
 * Catching a card changes the ball's speed or the paddle's own speed or width.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

namespace Arkanoid
{
    public class Player : MonoBehaviour
    {
        [SerializeField] private Ball ball;
        [SerializeField] private float speed = 10f;
        [SerializeField] private float width = 1f;

        private Rigidbody2D _rb;
        private FixedJoint2D _fj;
        private bool _isDragging;
        Vector3 difPlayerMouse = Vector3.zero;
        
        #region Unity Methods

        private void Start()
        {
            _rb = GetComponent<Rigidbody2D>();
            _fj = GetComponent<FixedJoint2D>();
            StartCoroutine(InitGame());
        }

        private void FixedUpdate()
        {
            // Width is reapplied every physics step, so width power-ups show immediately.
            transform.localScale = new Vector2(width, width);
            if (_isDragging)
            {
                var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                var newPos = new Vector3(mousePos.x, transform.position.y, transform.position.z);
                // The offset from OnMouseDown is removed, so the paddle keeps its grip point
                // instead of jumping under the cursor.
                _rb.MovePosition(newPos - difPlayerMouse);
            }
            else
                _rb.velocity = transform.right * (speed * Input.GetAxis("Horizontal"));
            
        }

        private void OnMouseDown()
        {
            _isDragging = true;
            var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var newPos = new Vector3(mousePos.x, transform.position.y, transform.position.z);
            // For example, with the mouse at x=3 and the paddle at x=2 the offset is 1, so
            // dragging the mouse to x=5 moves the paddle to 4.
            difPlayerMouse = newPos - transform.position;
            
        }

        private void OnMouseUp()
        {
            _isDragging = false;
        }
        
        #endregion

        private IEnumerator InitGame()
        {
            yield return new WaitForSeconds(2f);
            // Disabling the joint frees the ball before it is launched.
            _fj.enabled = false;
            ball.Launch(new Vector2(0.1f, -1f));
            StartCoroutine(GameManager.instance.Timer());
        }

        public void OnTriggerEnter2D(Collider2D other)
        {
            if (other.gameObject.CompareTag("Card"))
            {

                var card = other.gameObject.GetComponent<Card>();
                StartCoroutine(card.PickUp());

                switch (card.GetPowerUpType)
                {
                    case PowerUpType.SpeedUpBall:
                        // Speed only rises from 7 or less, for example 6 becomes 9, which then
                        // cannot rise further.
                        if (ball.speed <= 7f)
                            ball.speed *= 1.5f;
                        break;
                    case PowerUpType.SpeedDownBall:
                        // Speed only drops from 7 or more, for example 9 becomes 6.
                        if (ball.speed >= 7f)
                            ball.speed /= 1.5f;
                        break;
                    case PowerUpType.SpeedUpPlayer:
                        speed *= 2f;
                        break;
                    case PowerUpType.SpeedDownPlayer:
                        speed /= 2f;
                        break;
                    case PowerUpType.Crecer:
                        width += 0.5f;
                        break;
                    case PowerUpType.Encoger:
                        // Width never falls below 0.5: 1 becomes 0.5, which then stays.
                        if (width > 0.5f)
                            width -= 0.5f;
                        break;
                }
            }
            
        }
    }
}
