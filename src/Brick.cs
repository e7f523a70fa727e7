/*
 * Marker component for bricks; it carries no data or behaviour.
 */
using UnityEngine;

namespace Arkanoid
{
    public class Brick : MonoBehaviour
    {
        
    }
}
