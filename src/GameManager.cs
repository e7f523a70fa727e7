/*
 * Scene-wide singleton that holds lives, the countdown, the brick count and the end-of-game text.
 * Bricks, the death zone and the player call into it. Both a win and a loss show a text and then
 * reload the active scene, which resets everything.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;

namespace Arkanoid
{
    public class GameManager : MonoBehaviour
    {
        public static GameManager instance;
        
        [SerializeField] private Ball ball;
        [SerializeField] private Card cardPrefab;
        
        [SerializeField] private TextMeshProUGUI txtTime;
        [SerializeField] private TextMeshProUGUI txtLives;
        [SerializeField] private TextMeshProUGUI txtGameOver;
        [SerializeField] private TextMeshProUGUI txtWin;

        [SerializeField] private int lives = 3;
        [SerializeField] private float time = 60f;

        public int nBricks;
        private int _score;

        private void Awake()
        {
            // Only the first instance is kept as the shared reference.
            if(instance == null)
                instance = this;
            
            Cursor.lockState = CursorLockMode.Confined;
            MenuPauseState.Enable = true;
            txtTime.text = time.ToString();
            txtLives.text = lives.ToString();
        }

        private void Update()
        {
            // A brick count of zero means every brick is gone and the round is won.
            if(nBricks == 0)
            {
                StartCoroutine(Finish(txtWin));
            }
        }

        private void RemoveBrick(Brick brick)
        {
            Destroy(brick.gameObject);
        }

        public IEnumerator OnBrickCollided(Brick brick)
        {
            // Range(0, 5) yields 0 to 4, so a card spawns at the brick's position one time in
            // five.
            if(Random.Range(0, 5) == 1)
                Instantiate(cardPrefab, brick.transform.position, Quaternion.identity);
            RemoveBrick(brick);
            nBricks -= 1;
            _score++;
            // 25 equals the default 5x5 grid; after the last hit the game waits 2 seconds and
            // quits.
            if(_score == 25)
            {
                yield return new WaitForSeconds(2f);
                Application.Quit();
            }
        }

        /// <summary>
        /// Each death takes one life. While lives remain the ball is reset; at zero, lives go back
        /// to 3 and game over is shown.
        /// </summary>
        public void OnDie()
        {
            lives--;
            txtLives.text = lives.ToString();
            if (lives > 0)
                StartCoroutine(ball.ResetPosition());
            else if (lives == 0)
            {
                lives = 3;
                StartCoroutine(Finish(txtGameOver));
            }
        }

        public IEnumerator Timer() 
        {
            // With the default 60, this runs 60 one-second ticks, updating the text each time,
            // before game over.
            while (time != 0)
            {
                yield return new WaitForSeconds ( 1f ) ;
                time--;
                txtTime.text = time.ToString();
            }
            StartCoroutine(Finish(txtGameOver));
        }

        /// <summary>
        /// Shows the given text, waits 3 seconds, then reloads the current scene by name.
        /// </summary>
        public IEnumerator Finish(TextMeshProUGUI txt)
        {
            txt.gameObject.SetActive(true);
            yield return new WaitForSeconds(3f);
            SceneManager.LoadScene (SceneManager.GetActiveScene().name) ;
        }
    }
}
