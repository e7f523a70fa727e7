/*
 * Fills a centred grid of brick copies around this object when the scene starts. It stores the
 * brick count in the shared GameManager and tints each row.
 */
using UnityEngine;

namespace Arkanoid
{
    public class BrickWall : MonoBehaviour
    {
        [SerializeField] private Brick bricksPrefab;
        private int _countBricks;

        private void Start()
        {
            PlaceBricks();
        }

        private void PlaceBricks(int nRows = 5, int nCols = 5, float gap = 0.5f)
        {
            // The total is set before any brick exists, because GameManager treats a count of zero
            // as a win.
            GameManager.instance.nBricks = nRows * nCols;
            
            // The prefab's renderer bounds give the world-space brick size used for spacing.
            Vector3 brickSize = bricksPrefab.GetComponent<Renderer>().bounds.size;
            
            for(int r = 0; r < nRows; r++){
                // Rows step downward from a centred top row; with 5 rows, row 0 sits
                // 2*(height+gap) above this object and row 4 the same distance below.
                float rowY = transform.position.y - r * (brickSize.y + gap) + ((nRows - 1) * (brickSize.y + gap))/2;
                for(int c = 0; c < nCols; c++){
                    float colX = transform.position.x + c * (brickSize.x + gap) - ((nCols - 1) * (brickSize.x + gap))/2;
                    Brick tempBrick = Instantiate(bricksPrefab);
                    ChangeColor(tempBrick.GetComponent<SpriteRenderer>(), r);
                    // Parenting happens before the world position is assigned, so the final
                    // position is exactly (colX, rowY, 0).
                    tempBrick.transform.SetParent(transform);
                    tempBrick.transform.position = new Vector3(colX, rowY, 0);
                }
            }
            
        }

        /// <summary>
        /// Row indices 0 to 4 get their own colour, and any other index leaves the sprite white.
        /// </summary>
        public void ChangeColor(SpriteRenderer renderer, int num)
        {
            Color color = Color.white;
                switch (num)
                {
                    case 0:
                        color = Color.red;
                        break;
                    case 1:
                        // Halfway between red and yellow: orange.
                        color = Color.Lerp(Color.red, Color.yellow, 0.5f);
                        break;
                    case 2:
                        color = Color.yellow;
                        break;
                    case 3:
                        color = Color.blue;
                        break;
                    case 4:
                        color = Color.magenta;
                        break;
                }
                renderer.color = color;
        }
    }
}
