using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The scripts' statics and the engine's state are shared.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's race scene, gives it the player's input and reads the effects
// that the engine's stand-in prints.
public class RaceTests
{
	/// <summary>
	/// One buffer serves every test; the assembly attribute keeps tests from running at once, so
	/// clearing it here does not cut into another test's lines.
	/// </summary>
	static StringWriter output = new StringWriter();

	static string[] Play(string prefs, params string[] input)
	{
		Console.SetOut(output);
		output.GetStringBuilder().Clear();
		// Removing empty entries turns "" into no prefs at all; each entry needs an '=', or
		// LoadScene's pref[1] throws.
		Race.LoadScene(prefs.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		return Effects(input);
	}

	static string[] Effects(params string[] input)
	{
		foreach (var line in input)
			Race.Command(line);
		var effects = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		output.GetStringBuilder().Clear();
		return effects;
	}

	[Theory]
	[InlineData("soundStatus=0", "volume 1")]
	[InlineData("soundStatus=1", "volume 0")]
	[InlineData("soundStatus=2")]
	public void SoundStatusSetsTheVolumeInAwakeAndStart(string prefs, params string[] volume)
	{
		// Each volume line is expected twice: once from Awake at load and once from Start in the
		// first frame. soundStatus=2 expects none.
		Assert.Equal(volume.Concat(volume), Play(prefs, "wait 0.25").Where(e => e.StartsWith("volume")));
	}

	[Theory]
	[InlineData("DualOn=true", "skybox sky0", "SingleMode active True", "DualMode active False")]
	[InlineData("currentTrack=2 DualOn=True", "skybox sky2", "DualMode active True", "SingleMode active False")]
	public void RaceSetUpFollowsTheStoredTrackAndMode(string prefs, params string[] expected)
	{
		var effects = Play(prefs, "wait 0.25");
		foreach (var effect in expected.Append("timeScale 1").Append("hide banner"))
			Assert.Contains(effect, effects);
	}

	[Fact]
	public void CountdownPlaysItsClipOnceDrawsThreeTwoOneGoGrowingThenStartsTheTimer()
	{
		var effects = Play("", "wait 4.25");
		Assert.Single(effects, "play countingAudio");
		var draws = effects.Where(e => e.StartsWith("draw ")).ToList();
		// Each draw counts as its texture name without "Texture", so "draw threeTexture (…)"
		// counts as "three". The 4.25 second wait runs 17 frames.
		Assert.Equal("three three three two two two one one one go go go", string.Join(" ", draws.Select(d => d.Split(' ')[1].Replace("Texture", ""))));
		// The countdown image grows each frame about one spot: 128x80, then 129x81, then 130x82
		// moved one unit up and left.
		Assert.Equal(new[] { "draw threeTexture (576, 320, 128, 80)", "draw threeTexture (576, 320, 129, 81)", "draw threeTexture (575, 319, 130, 82)" }, draws.Take(3));
		Assert.False(GameGUI.startTimer);
		Effects("wait 0.25");
		Assert.True(GameGUI.startTimer);
		Assert.Equal(24, Play("DualOn=True", "wait 4.25").Count(e => e.StartsWith("draw ")));
	}

	static string[] Clones(string[] effects)
	{
		// Replacing track0 to track2 by "track" lets the assertions hold whichever track prefab
		// was cloned.
		return effects.Where(e => e.Contains("(Clone)")).Select(e => Regex.Replace(e, "track[0-2]", "track")).ToArray();
	}

	[Fact]
	public void EndlessTrackPlacesAPieceAndTheNextMarkerAtEachMarker()
	{
		// Each marker trigger moves both the piece and the marker on by 229.754 along z. The
		// marker stays 60.71 short of its piece.
		Assert.Equal(new[] { "instantiate track(Clone) at (0, 0, 1803.805)", "instantiate finishline1(Clone) at (0, 0, 1743.095)" }, Clones(Play("", "wait 1.75")));
		Assert.Equal(new[] { "finishline1(Clone) collider enabled False", "instantiate track(Clone) at (0, 0, 2033.559)", "instantiate finishline1(Clone) at (0, 0, 1972.849)" }, Clones(Effects("trigger finishline1(Clone)")));
	}

	[Fact]
	public void TrackSlotsTakeTurnsDestroyingTheOlderPieceAndOtherTriggersPlaceNothing()
	{
		Play("", "wait 1.75", "trigger finishline1(Clone)");
		var destroyed = Effects("trigger finishline1(Clone)", "trigger finishline1(Clone)").Where(e => e.StartsWith("destroy"));
		// The two later pieces replace the first two, so the destroys name the pieces at 1803.805
		// and 2033.559, in that order.
		Assert.Equal(new[] { "destroy track(Clone) at (0, 0, 1803.805)", "destroy track(Clone) at (0, 0, 2033.559)" }, Clones(destroyed.ToArray()));
		Assert.Empty(Clones(Effects("trigger checkpoint")));
	}

	[Fact]
	public void EscapeAfterSixSecondsPausesAndAgainResumes()
	{
		Play("soundStatus=0", "wait 6.5");
		Assert.Equal(new[] { "timeScale 0", "volume 0", "show banner" }, Effects("key escape", "wait 1").Take(3));
		// The clock stays at 6.5 through "wait 1" because Frame scales each step by timeScale,
		// which is now 0.
		Assert.Equal(6.5f, Time.timeSinceLevelLoad);
		Assert.Equal(new[] { "timeScale 1", "volume 1", "hide banner" }, Effects("key escape").Take(3));
	}

	[Fact]
	public void EscapeIsIgnoredUntilSixSecondsAndResumeLeavesAMutedGameMuted()
	{
		// "wait 6" runs 24 frames and leaves the clock at 6, where escape pauses nothing. After
		// "wait 6.5" it pauses.
		Assert.DoesNotContain("timeScale 0", Play("", "wait 6", "key escape"));
		Play("soundStatus=1", "wait 6.5", "key escape");
		Assert.DoesNotContain("volume 1", Effects("key escape"));
	}

	[Theory]
	[InlineData(400, 480, "volume 1", "timeScale 1", "hide banner")]
	[InlineData(640, 480, "load level 1", "hide banner")]
	[InlineData(870, 480, "hide banner", "load level 0")]
	[InlineData(100, 100)]
	public void PauseMenuButtonsResumeRestartAndGoToTheMenu(int x, int y, params string[] expected)
	{
		Play("soundStatus=0", "wait 6.5", "key escape");
		// Drawing and pulse lines are dropped, so only the buttons' effects are compared. A click
		// outside every button gives none.
		Assert.Equal(expected, Effects($"click {x} {y}").Where(e => !e.StartsWith("draw") && !e.StartsWith("pulse")));
	}

	[Theory]
	[InlineData(90, 0)]
	[InlineData(180, 2)]
	[InlineData(300, 0)]
	public void WrongWayIsDrawnTwiceAFrameForAYawOver90AndUnder300(float yaw, int draws)
	{
		Assert.Equal(draws, Play("", $"turn {yaw}", "wait 0.25").Count(e => e.StartsWith("draw wrongWayTexture")));
	}

	[Fact]
	public void CountdownAndWrongWayKeepTheirPlaceOnAScreenOtherThan1280x800()
	{
		var draws = Play("", "screen 1920 1200", "wait 0.25", "turn 180", "wait 0.25").Where(e => e.StartsWith("draw"));
		// 1920x1200 is 1.5 times 1280x800, so the countdown's 128x80 at (576, 320) becomes 192x120
		// at (864, 480) through GUI.matrix's scale.
		Assert.Equal(new[] { "draw threeTexture (864, 480, 192, 120)", "draw wrongWayTexture (192, 540, 576, 70.054)", "draw wrongWayTexture (1152, 540, 576, 70.054)" }, draws);
	}

	[Theory]
	[InlineData("Finish Oil_Drum", "play drumSound")]
	[InlineData("Finish Tire 2", "play tireSound")]
	[InlineData("Finish StreetLightAndTrafficSignal", "play poleSound")]
	[InlineData("Finish Wooden_Pallet", "play woodSound")]
	[InlineData("Finish Road Close Sign", "play barrierSound")]
	[InlineData("Untagged Oil_Drum")]
	public void CollisionsWithFinishTaggedObjectsPlayTheSoundOfTheirName(string hit, params string[] sound)
	{
		Play("");
		Assert.Equal(sound, Effects("hit " + hit));
	}

	[Theory]
	[InlineData("ChangeCamera", "camera0 active True", "camera1 active True", "camera2 active False", "camera3 active False")]
	[InlineData("ChangeCamera1", "camera4 active False", "camera5 active False", "camera0 active True", "camera1 active True")]
	public void CameraButtonsSwitchBackToCameras0And1(string method, params string[] expected)
	{
		Play("");
		Assert.Equal(expected, Effects("send " + method));
	}

	[Fact]
	public void LoadSetsTheLargeActivityIndicatorAndStartsIt()
	{
		Play("");
		Assert.Equal(new[] { "activity indicator style Large", "activity indicator started" }, Effects("send Load"));
	}

	[Fact]
	public void ColourGoesFromStartToEndAndBackEachDuration()
	{
		var expected = new[] { "1, 1", "0.75, 0.75", "0.5, 0.5", "0.25, 0.25", "0, 0", "0.25, 0.25", "0.5, 0.5", "0.75, 0.75" };
		// The 2 second wait runs 8 frames. Green and blue go from 1 down to 0 and back up to 0.75
		// in steps of 0.25, while red and alpha stay 1.
		Assert.Equal(expected.Select(c => $"pulse color RGBA(1, {c}, 1)"), Play("", "wait 2").Where(e => e.StartsWith("pulse")));
	}
}
