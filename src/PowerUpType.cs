/*
 * Six power-up kinds; Card picks one by casting a random index.
 */
namespace Arkanoid
{
    public enum PowerUpType
    {
        SpeedUpBall,
        SpeedDownBall,
        SpeedUpPlayer,
        SpeedDownPlayer,
        Crecer,
        Encoger
    }
}
