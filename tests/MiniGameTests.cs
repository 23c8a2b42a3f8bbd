/*
 * Tests single mini-game components on the game screen. Make taps play, puts a Level_29 object
 * with a StageBase into the game's level container, instantiates the component's prefab from
 * Resources by the type's name, lets a layout callback trim and place its parts, then runs one
 * frame so the component starts with that layout. Get and Set read and write fields through
 * reflection, private and inherited ones included; Tap, Click and Drag feed input, the first two
 * then running 0.6 seconds of frames so that moves can finish.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Escape.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds in the game screen the layout that a level prefab would hold, then plays it.
/// </summary>
public class MiniGameTests : GameTest
{
	[Fact]
	public void DialLockTurnsInStopsAndLightsTheLampsInOrder()
	{
		// With answer 15 the first lamp lights when confirming at 60 degrees and the second at
		// 300, as traced below.
		var game = Make<MiniGame29_2>(g => Set(g, "answer", "15"));
		var wheel = Get<Image>(game, "wheel").rectTransform;
		var lamps = Get<List<Image>>(game, "lights");
		var green = Get<Sprite>(game, "greenSprite");
		Tap("openBtn", "rightBtn");
		// One right step turns from 0 to 300, so each step is 60 degrees, right lowering the angle
		// and left raising it.
		Assert.Equal(300, wheel.eulerAngles.z, 1);
		Tap("confirmBtn");
		// 300 degrees is wrong for the first lamp, so confirming there lights nothing.
		Assert.NotSame(green, lamps[0].sprite);
		Tap("leftBtn", "leftBtn");
		Assert.Equal(60, wheel.eulerAngles.z, 1);
		Tap("confirmBtn");
		Assert.Same(green, lamps[0].sprite);
		Assert.NotSame(green, lamps[1].sprite);
		// From 60, two right steps give 300 again, now right for the second lamp; the open button
		// hides and the game view closes.
		Tap("rightBtn", "rightBtn", "confirmBtn");
		Assert.Same(green, lamps[1].sprite);
		Assert.False(Get<Button>(game, "openBtn").gameObject.activeSelf);
		Assert.False(Shown(game, "gameView"));
	}

	[Fact]
	public void UntanglingWinsTheLevelAndADragStaysInsideMaxArea()
	{
		List<MiniGame29_point> p = null;
		var game = Make<MiniGame29_3>(g =>
		{
			// Dragged points are held within maxArea of 300 from the centre, as the clamp of a
			// drag to 600 below shows.
			g.maxArea = 300;
			p = Get<List<MiniGame29_point>>(g, "points").GetRange(0, 4);
			Set(g, "points", p);
			var lines = Get<List<MiniGame29_line>>(g, "lines").GetRange(0, 3);
			Set(g, "lines", lines);
			// A-B and C-D cross; A-C meets them only at its ends.
			int[] ends = { 0, 1, 2, 3, 0, 2 };
			for (var i = 0; i < 3; i++)
			{
				lines[i].point1 = p[ends[2 * i]];
				lines[i].point2 = p[ends[2 * i + 1]];
			}
			// A at (-100,-100) and B at (100,100) make one diagonal, C at (-100,100) and D at
			// (100,-100) the other, so A-B and C-D cross at the centre.
			float[] xy = { -100, -100, 100, 100, -100, 100, 100, -100 };
			for (var i = 0; i < 4; i++)
			{
				p[i].rect.anchoredPosition = new Vector2(xy[2 * i], xy[2 * i + 1]);
			}
		});
		Tap("openBtn");
		// Dropping A on its own place leaves the lines crossed, so the game goes on.
		Drag(p[0], -100, -100);
		Assert.True(Shown(game, "gameView"));
		Assert.DoesNotContain("nextButton", Do("look"));
		// C is asked to go to (600,0) but stops at (300,0); C-D then runs from (300,0) to
		// (100,-100), well clear of A-B, and the level is won.
		Drag(p[2], 600, 0);
		Assert.Equal(new Vector2(300, 0), p[2].ancPos);
		Assert.False(Shown(game, "gameView"));
		Assert.Contains("nextButton", Do("look"));
	}

	[Fact]
	public void SymbolsWrapAndTheRightFourOpenThePass()
	{
		List<Sprite> symbols = null;
		GameObject pass = null;
		var game = Make<MiniGame30_2>(g =>
		{
			// With three symbols, four taps on the first button wrap round to index 1 (4 mod 3)
			// and two on the second give 2, which with the untouched 0s of the last two buttons
			// match 1200.
			Set(g, "answer", "1200");
			Set(g, "passwordButtons", Get<List<Button>>(g, "passwordButtons").GetRange(0, 4));
			symbols = Get<List<Sprite>>(g, "passwordSprite").GetRange(0, 3);
			Set(g, "passwordSprite", symbols);
			pass = Get<GameObject>(g, "openPass");
			pass.SetActive(false);
		});
		Tap("openBtn", "passwordButtons0", "passwordButtons0", "passwordButtons0", "passwordButtons0", "passwordButtons1");
		Assert.Same(symbols[1], Get<List<Image>>(game, "passwordImages")[0].sprite);
		// The pass stays shut until all four symbols match.
		Assert.False(pass.activeSelf);
		Tap("passwordButtons1");
		Assert.True(pass.activeSelf);
		Assert.False(Shown(game, "gameView"));
		// After the win the open button is gone altogether.
		Assert.Equal("no button openBtn", Do("tap openBtn"));
	}

	[Fact]
	public void TheCoverOpensBarriersAndTheCarWinsAtTheFlag()
	{
		Image car = null, mask = null;
		MiniGame30_Hinder barrier = null;
		var game = Make<MiniGame30_3>(g =>
		{
			car = Get<Image>(g, "car");
			mask = Get<Image>(g, "mask");
			barrier = Get<List<MiniGame30_Hinder>>(g, "hinders")[0];
			Set(g, "hinders", new List<MiniGame30_Hinder> { barrier });
			var flag = Get<MiniGame30_Flag>(g, "flag");
			Set(barrier, "cover", mask.gameObject);
			Set(barrier, "car", car.gameObject);
			Set(flag, "car", car.gameObject);
			// Cover, car, barrier and flag are placed in screen units from the centre; the cover
			// moves in a band at y 300 and the car on a road at y -300.
			At(Get<RectTransform>(g, "maskArea"), 0, 300, 1000, 200);
			At(Get<RectTransform>(g, "carArea"), 0, -300, 1000, 200);
			At(mask, -400, 300, 100, 100);
			At(car, -400, -300, 100, 100);
			// The barrier reaches from the road up into the cover's area.
			At(barrier, 0, 0, 40, 700);
			At(flag, 400, -300, 40, 100);
			// The collider boxes are these rects, so trigger contacts between the parts come from
			// the sizes set here.
			foreach (var c in new Component[] { mask, car, barrier, flag })
			{
				c.gameObject.AddComponent<Collider2D>();
			}
		});
		// Before the open button is tapped a click does not move the car.
		Click(0, -300);
		Assert.Equal(new Vector2(-400, -300), car.rectTransform.anchoredPosition);
		Tap("openBtn");
		Click(0, 350);
		// The cover follows the click to (0,350), which overlaps the barrier and turns its light
		// green.
		Assert.Equal(new Vector2(0, 350), mask.rectTransform.anchoredPosition);
		Assert.True(Shown(barrier, "light_green"));
		Assert.False(Shown(barrier, "light_red"));
		Click(-400, 300);
		Assert.True(Shown(barrier, "light_red"));
		Assert.False(Shown(barrier, "light_green"));
		// With the cover moved away the light is red, and the car does not pass the barrier.
		Click(200, -300);
		Assert.Equal(new Vector2(-400, -300), car.rectTransform.anchoredPosition);
		Click(0, 300);
		// With the cover back over the barrier the car reaches the flag at (400,-300), keeping the
		// road's y despite the click at -350, and the level is won.
		Click(400, -350);
		Assert.Equal(new Vector2(400, -300), car.rectTransform.anchoredPosition);
		Assert.False(Shown(game, "gameView"));
		Assert.Contains("nextButton", Do("look"));
	}

	[Fact]
	public void ClickScaleAnimOpensItsPanelFromTheButtonAndClosesItBack()
	{
		var anim = Make<ClickScaleAnim>(a =>
		{
			// The button at (200,-500) is where the panel's image starts and ends; alpha 0 and a
			// scale of (0,0,1) are the closed look.
			At(Get<Button>(a, "myButton"), 200, -500, 100, 100);
			Get<CanvasGroup>(a, "canvasGroup").alpha = 0;
			Get<Image>(a, "scaleImage").transform.localScale = Vector3.forward;
		});
		var panel = Get<CanvasGroup>(anim, "canvasGroup");
		var image = Get<Image>(anim, "scaleImage").transform;
		Assert.False(panel.gameObject.activeSelf);
		Tap("myButton");
		// Opening fades the panel in and grows the image to full size at the centre.
		Assert.Equal(1, panel.alpha);
		Assert.Equal(Vector3.zero, image.position);
		Assert.Equal(Vector3.one, image.localScale);
		Tap("closeButton");
		Assert.False(panel.gameObject.activeSelf);
		// Closing returns the image to the button's place and scale and hides the panel.
		Assert.Equal(new Vector3(200, -500, 0), image.position);
		Assert.Equal(Vector3.forward, image.localScale);
	}

	[Fact]
	public void RotateAnimationTurnsWithRealTimeStopsAndStartsAgain()
	{
		var spin = Make<RotateAnimation>(null);
		// Game time is stopped, yet each frame still turns the sprite 75 degrees down, from 0 to
		// 285 and later to 210.
		Time.timeScale = 0;
		Engine.RunFrames(1);
		Assert.Equal(285, spin.transform.eulerAngles.z, 1);
		spin.StopAnim();
		Engine.RunFrames(1);
		// After StopAnim a frame leaves the angle at 285.
		Assert.Equal(285, spin.transform.eulerAngles.z, 1);
		spin.StartAnim();
		Engine.RunFrames(1);
		Assert.Equal(210, spin.transform.eulerAngles.z, 1);
	}

	/// <summary>
	/// The game screen with a level (a StageBase) holding the prefab's placeholder, laid out
	/// before its Start.
	/// </summary>
	static T Make<T>(Action<T> layout) where T : Component
	{
		// Play and two frames bring up the game screen with its level container.
		Do("tap playButton");
		Engine.RunFrames(2);
		var level = new GameObject("Level_29");
		// false keeps the level's local placement rather than its world place when it is moved
		// under the container.
		level.transform.SetParent(Get<RectTransform>(Find<GameController>(), "levelViewContainer"), false);
		level.AddComponent<StageBase>();
		// The prefab is loaded by the component's type name and placed under the level.
		var game = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(typeof(T).Name), level.transform).GetComponent<T>();
		layout?.Invoke(game);
		// One frame after the layout lets the component start with the parts already set.
		Engine.RunFrame();
		return game;
	}

	static FieldInfo Field(Type t, string name)
	{
		// GetField with NonPublic does not return private fields of base classes, so base types
		// are searched in turn; a name found nowhere ends at a null type and throws.
		return t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(t.BaseType, name);
	}

	static T Get<T>(object o, string name)
	{
		return (T)Field(o.GetType(), name).GetValue(o);
	}

	static void Set(object o, string name, object value)
	{
		Field(o.GetType(), name).SetValue(o, value);
	}

	static bool Shown(object o, string name)
	{
		// activeSelf is the object's own flag, not whether its parents are shown.
		return Get<Component>(o, name).gameObject.activeSelf;
	}

	static void At(Component c, float x, float y, float w, float h)
	{
		// The cast throws unless the component sits on a RectTransform.
		var r = (RectTransform)c.transform;
		r.anchoredPosition = new Vector2(x, y);
		r.sizeDelta = new Vector2(w, h);
	}

	static void Tap(params string[] names)
	{
		foreach (var name in names)
		{
			Do("tap " + name);
		}
		// The 0.6 seconds run once after all taps, giving tweens time to finish.
		Engine.RunFrames(0.6f);
	}

	/// <summary>
	/// A press at a point given from the screen centre, then the time for the moves.
	/// </summary>
	static void Click(float x, float y)
	{
		// 540 and 960 are the screen centre, so x and y are given from the centre, which the stubs
		// take as world (0,0).
		Input.mousePosition = new Vector3(540 + x, 960 + y);
		Input.Press(0);
		Engine.RunFrames(0.6f);
	}

	static void Drag(MiniGame29_point point, float x, float y)
	{
		Input.mousePosition = new Vector3(540 + x, 960 + y);
		// The event data is left empty; the drag's target is given only through
		// Input.mousePosition, set just before.
		point.OnDrag(new PointerEventData());
		point.OnEndDrag(new PointerEventData());
	}
}
