using System.Linq;
using Arkanoid;
using UnityEngine;
using Xunit;
using static Arkanoid.PowerUpType;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    public JobTests()
    {
        UnityEngine.Random.InitState(1);
        Program.Start();
    }

    private static string Status => Program.Status();
    private static Transform Paddle => Program.All<Player>().First().transform;
    private static Vector2 Velocity => Program.All<Ball>().First().GetComponent<Rigidbody2D>().velocity;

    private static void Do(params string[] lines) => lines.ToList().ForEach(Program.Do);

    private static Card Drop(PowerUpType type = Crecer)
    {
        var card = Object.Instantiate((Card)Program.Field(GameManager.instance, "cardPrefab"));
        Engine.Frame();
        Program.Set(card, ("type", type));
        return card;
    }

    private static void AssertFreshScene(GameManager old)
    {
        Engine.Frame();
        Assert.True(old == null);
        Assert.StartsWith("time 60 lives 3 | bricks 25 | cards [] |", Status);
    }

    [Fact]
    public void SceneStartsWithTheWallTheHudTheCursorConfinedAndThePauseMenu()
    {
        Cursor.lockState = CursorLockMode.None;
        MenuPauseState.Enable = false;
        Program.Start();
        var rows = Program.All<Brick>().GroupBy(b => b.transform.position.y).ToList();
        Assert.Equal(new[] { 5f, 3.5f, 2f, 0.5f, -1f }, rows.Select(r => r.Key));
        Assert.All(rows, r => Assert.Equal(new[] { -5f, -2.5f, 0f, 2.5f, 5f }, r.Select(b => b.transform.position.x)));
        Assert.Equal(new[] { Color.red, new(1, 0.5f, 0), Color.yellow, Color.blue, Color.magenta }, rows.Select(r => r.First().GetComponent<SpriteRenderer>().color).Distinct());
        Assert.Equal(25, GameManager.instance.nBricks);
        Assert.StartsWith("time 60 lives 3 |", Status);
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Assert.True(MenuPauseState.Enable);
    }

    [Fact]
    public void ServeStartsTheCountdownWhichEndsInGameOverAndAReload()
    {
        Do("wait 1.98");
        Assert.Equal(Vector2.zero, Velocity);
        Do("wait 0.02");
        Assert.Equal(-10f, Velocity.y / Velocity.x, 3);
        Assert.Equal(6f, Velocity.magnitude, 3);
        Do("wait 1");
        Assert.StartsWith("time 59 ", Status);
        Do("wait 59");
        Assert.StartsWith("time 0 lives 3 GAME OVER |", Status);
        GameManager old = GameManager.instance;
        Do("wait 3");
        AssertFreshScene(old);
    }

    [Fact]
    public void PaddleFollowsTheKeyAndTheDraggedMouseWithItsGrabOffset()
    {
        Do("key -1", "wait 1");
        Assert.Equal(-10f, Paddle.position.x, 3);
        Do("key 0", "drag 1 3");
        Assert.Equal(-8f, Paddle.position.x, 3);
        Assert.Equal(-4f, Paddle.position.y);
    }

    [Fact]
    public void BrokenBricksGoAndSomeDropCardsOfTheirPowerUpsColour()
    {
        var colours = new[] { Color.blue, Color.red, Color.green, Color.yellow, Color.cyan, Color.magenta };
        var broken = Program.All<Brick>().Take(20).Select(b => b.transform.position).ToList();
        Do(Enumerable.Repeat("hit", 20).ToArray());
        Assert.Equal(new[] { 5, 5 }, new[] { GameManager.instance.nBricks, Program.All<Brick>().Count() });
        var cards = Program.All<Card>().ToList();
        Assert.InRange(cards.Count, 2, 8);
        Assert.All(cards, c => Assert.Contains(c.transform.position, broken));
        Assert.All(cards, c => Assert.Equal(colours[(int)c.GetPowerUpType], c.GetComponentInChildren<SpriteRenderer>().color));
    }

    [Fact]
    public void LastBrickWinsQuitsTwoSecondsLaterAndReloads()
    {
        Do(Enumerable.Repeat("hit", 25).ToArray());
        Assert.StartsWith("time 60 lives 3 WIN | bricks 0", Status);
        Do("wait 1.96");
        Assert.False(Application.quitting);
        Do("wait 0.02");
        Assert.True(Application.quitting);
        GameManager old = GameManager.instance;
        for (int i = 0; i < 50; i++)
            Engine.Frame();
        AssertFreshScene(old);
    }

    [Fact]
    public void AtTheBottomEdgeACardGoesFreeButTheBallCostsALifeAndIsServedAgain()
    {
        Card card = Drop();
        Do("wait 3", "miss");
        Assert.True(card == null);
        Assert.StartsWith("time 59 lives 3 |", Status);
        Do("fall");
        Assert.StartsWith("time 59 lives 2 |", Status);
        Assert.Equal(new Vector3(0f, -3.5f, 0f), Program.All<Ball>().First().transform.position);
        Do("wait 1.9");
        Assert.Equal(Vector2.zero, Velocity);
        Do("wait 0.1");
        Assert.Equal(6f, Velocity.magnitude, 3);
    }

    [Fact]
    public void LastLifeShowsGameOverRestoresLivesAndReloads()
    {
        Do("fall", "fall", "fall");
        Assert.StartsWith("time 60 lives 0 GAME OVER |", Status);
        Assert.Equal(3, Program.Field(GameManager.instance, "lives"));
        GameManager old = GameManager.instance;
        Do("wait 3");
        AssertFreshScene(old);
    }

    [Fact]
    public void CaughtCardSoundsHidesAtOnceAndGoesASecondLater()
    {
        Card card = Drop();
        Do("catch");
        Assert.True(card.GetComponent<AudioSource>().isPlaying);
        Assert.False(card.GetComponentInChildren<SpriteRenderer>().gameObject.activeSelf);
        Assert.Contains("cards [] | paddle x 0 width 1.5", Status);
        Do("wait 0.9");
        Assert.False(card == null);
        Do("wait 0.1");
        Assert.True(card == null);
    }

    [Fact]
    public void PowerUpsApplyWithinTheirBounds()
    {
        Do("wait 2");
        foreach (var (type, ball, speed, width) in new[]
        {
            (SpeedUpBall, 9, 10, 1), (SpeedUpBall, 9, 10, 1), (SpeedDownBall, 6, 10, 1), (SpeedDownBall, 6, 10, 1),
            (SpeedUpPlayer, 6, 20, 1), (SpeedDownPlayer, 6, 10, 1), (Encoger, 6, 10, 0.5), (Encoger, 6, 10, 0.5),
        })
        {
            Drop(type);
            Do("catch");
            Assert.Contains($"width {width} speed {speed} | ball speed {ball} moving {ball}", Status);
        }
    }
}
