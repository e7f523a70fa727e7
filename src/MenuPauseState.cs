namespace Arkanoid
{
    /// <summary>
    /// Whether the pause menu is on; GameManager enables it.
    /// </summary>
    public static class MenuPauseState
    {
        public static bool Enable;
    }
}
