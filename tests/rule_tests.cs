/*
 * Theories run the payout, timer and gold rules over several levels, using the race helper and its
 * frame loop. Position comes from how long the player delays before driving.
 */
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class rule_tests
{
    // The player leaves the route for a while after GO, then drives it; the bots' times decide the position.
    [Theory]
    [InlineData(0, 12.8f, "Position: 2/4", "YOU WIN!", 750, 1)]
    [InlineData(0, 20, "Position: 4/4", "YOU LOSE!", 0, 0)]
    [InlineData(3, 0, "Position: 1/2", "YOU WIN!", 1500, 2)]
    [InlineData(3, 20, "Position: 2/2", "YOU LOSE!", 0, 0)]
    public void race_pays_by_position_and_number_of_cars(int level, float delay, string position, string result, int money, int stars)
    {
        var r = new race(level);
        r.go();
        r.wait(delay);
        r.drive(() => r.route_ahead, 300, () => r.finished);
        Assert.Equal((position, result, "Earn money: " + money + " G"), (r.c.tx_position.text, r.c.tx_win_lose.text, r.c.tx_earn_money.text));
        Assert.Same(r.c.star_sprites[stars], r.c.star_result.sprite);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(15)]
    public void timer_pulses_under_10_s_and_running_out_loses(int level)
    {
        var r = new race(level);
        // Above 10 s the timer is white.
        r.wait_until(() => r.c.tx_timer.text == "00:15.500");
        Assert.Equal(new Color(1, 1, 1, 1), r.c.tx_timer.color);
        r.wait_until(() => r.c.tx_timer.text == "00:05.500");
        // Under 10 s, green drops to 0.5 and the scale swells to 1.25.
        Assert.Equal((0.5f, 1.25f), (r.c.tx_timer.color.g, r.c.tx_timer.transform.localScale.x));
        // The remaining 5.5 s run out within the 6 s allowed, and the race ends lost at zero.
        r.wait_until(() => r.finished, 6);
        Assert.Equal(("YOU LOSE!", "Earn money: 0 G", "00:00.000"), (r.c.tx_win_lose.text, r.c.tx_earn_money.text, r.c.tx_timer.text));
        Assert.Same(r.c.star_sprites[0], r.c.star_result.sprite);
    }

    [Fact]
    public void gold_keeps_its_check_value_and_a_failed_check_resets_it()
    {
        var r = new race(0);
        r.win_race();
        r.c.Exit_Game();
        Assert.Equal(1500, PlayerPrefs.GetInt("gold"));
        // Another run and exit leaves the 1500 earned untouched.
        new race(1, new_player: false).c.Exit_Game();
        Assert.Equal(1500, PlayerPrefs.GetInt("gold"));
        // Gold written straight to PlayerPrefs fails the game's check, so the next exit sets it to
        // 0.
        PlayerPrefs.SetInt("gold", 99999);
        new race(1, new_player: false).c.Exit_Game();
        Assert.Equal(0, PlayerPrefs.GetInt("gold"));
    }
}
