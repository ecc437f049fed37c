using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void NewGameShowsIntroThenTutorWithFistsAndHud()
    {
        Run("frames 5");
        Assert.Equal("Fists", Get("FPSController", "WeaponController.currentWeaponType"));
        Assert.True(Obj("intro").activeSelf);
        Run("click intro IntroAndSkip.SetStart", "frames 450");
        Assert.False(Obj("intro").activeSelf);
        Assert.True(Obj("Canvas/Tutor").activeSelf);
        var screen = Run("tap Canvas/Tutor/Close", "frames 2", "show");
        Assert.Contains("Canvas/Game/Playing/Day: DAY 1", screen);
        Assert.Contains("Canvas/Game/Playing/Level: 1", screen);
        Assert.Contains("Canvas/Game/Playing/XP: 0/15", screen);
        Assert.Contains("Canvas/Game/Playing/Scores: 0", screen);
        Assert.Contains("Canvas/Game/Playing/Bars/Health/Value: 100", screen);
        NoExceptions();
    }
}
