/*
 * Drives the running game through its stages with simulated key taps, fixed-length update steps
 * and rendered frames, then checks the outcome. Level state, pause state and loading state are
 * read and set by field name through Harness. All four tests share one game from the fixture. Each
 * test leaves that game in a state the next one can start from. The last test works the fade
 * singleton directly, without key input.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Wave_me.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests can share the
    /// fixture's game without running at the same time.
    /// </summary>
    [Collection("Game")]
    public class StageTests
    {
        /// <summary>
        /// Expected pixel colours of a highlighted and an unhighlighted menu entry; each test
        /// samples one point inside an entry of a rendered frame.
        /// </summary>
        static readonly Color Chosen = new Color(230, 230, 255);
        static readonly Color NotChosen = new Color(70, 70, 120);

        readonly GameFixture _mFixture;

        public StageTests(GameFixture _Fixture)
        {
            _mFixture = _Fixture;
        }

        static Level.Level_Type Stage(TestGame _Game)
        {
            return Harness.Current(_Game)._mLevelType;
        }

        static bool Paused(TestGame _Game)
        {
            return Harness.Field<bool>(_Game, "_mPaused");
        }

        static Wave WaveOf(TestGame _Game)
        {
            return Harness.Field<Wave>(Harness.Current(_Game), "_mWave");
        }

        // Puts the running level's wave on its end checkpoint for one frame.
        static void ReachEnd(TestGame _Game)
        {
            // The last checkpoint in the list is taken as the end; an empty list would give index
            // -1 and throw.
            List<CheckPoint> checkPoints = Harness.Current(_Game).GetCheckList();
            WaveOf(_Game).Position = checkPoints[checkPoints.Count - 1]._mCheckBlock.Position;
            _Game.Step(16);
        }

        static void AssertLoadsInto(TestGame _Game, Level.Level_Type _Stage, Level.Level_Type _LoadingScreen)
        {
            Assert.Equal(_Stage, Stage(_Game));
            Assert.Equal(_LoadingScreen, Harness.Field<LoadingLevel>(_Game, "_mCurrentLoadingLevel")._mLevelType);
            // Finishing the load must leave no fade running, so the level is playable straight
            // away.
            Harness.FinishLoading(_Game);
            Assert.False(FadeManager.Singleton.Active);
        }

        [Fact]
        public void Keys_lead_from_the_logo_through_the_menu_the_three_levels_and_the_credits_back_to_the_menu()
        {
            _mFixture.Run(() =>
            {
                TestGame game = _mFixture.Game;
                Harness.ToMenu(game);
                // The current level is disposed, and a freshly initialised logo level is installed
                // in its place, so the walk starts at the logo.
                Harness.Current(game).Dispose();
                Level logo = new LevelLogo(game, Harness.Field<ContentManager>(game, "_mContent"));
                logo.Init();
                Harness.SetField(game, "_mCurrentLevel", logo);

                // Escape is expected to do nothing on the logo and on the menu, unlike in a level
                // where it pauses.
                Harness.Tap(game, Keys.Escape);
                Assert.False(Paused(game));
                Harness.Tap(game, Keys.Enter);
                Assert.Equal(Level.Level_Type.LEVEL_MENU, Stage(game));
                Color[] menu = game.Render();
                // The entry at the first point is highlighted and the one at the second is not, so
                // the menu opens with its first entry chosen.
                Assert.Equal(Chosen, Harness.Pixel(menu, 740, 440));
                Assert.Equal(NotChosen, Harness.Pixel(menu, 990, 520));
                Harness.Tap(game, Keys.Escape);
                Assert.False(Paused(game));

                Harness.Tap(game, Keys.Enter);
                AssertLoadsInto(game, Level.Level_Type.LEVEL_1, Level.Level_Type.LEVEL_1_TRANSITION);
                ReachEnd(game);
                AssertLoadsInto(game, Level.Level_Type.LEVEL_2, Level.Level_Type.LEVEL_2_TRANSITION);
                ReachEnd(game);
                AssertLoadsInto(game, Level.Level_Type.LEVEL_3, Level.Level_Type.LEVEL_3_TRANSITION);
                // The end of level 3 leads to the credits with no loading screen in between.
                ReachEnd(game);
                Assert.Equal(Level.Level_Type.LEVEL_CREDIT, Stage(game));
                Harness.Tap(game, Keys.Enter);
                Assert.Equal(Level.Level_Type.LEVEL_MENU, Stage(game));
            });
        }

        [Fact]
        public void Pause_freezes_the_level_and_its_screen_returns_to_it_or_quits_to_the_menu()
        {
            _mFixture.Run(() =>
            {
                TestGame game = _mFixture.Game;
                Harness.GoTo(game, Level.Level_Type.LEVEL_1);
                Harness.Tap(game, Keys.Escape);
                // Escape has paused the level, so ten more steps must leave the wave where it was.
                Vector2 frozen = WaveOf(game).Position;
                for (int frame = 0; frame < 10; ++frame)
                {
                    game.Step(16);
                }
                Vector2 afterPause = WaveOf(game).Position;
                // Frames rendered before and after Right show the highlight moving from the left
                // entry to the right one; Left moves it back before Enter picks it.
                Color[] returnChosen = game.Render();
                Harness.Tap(game, Keys.Right);
                Color[] quitChosen = game.Render();
                Harness.Tap(game, Keys.Left);
                Harness.Tap(game, Keys.Enter);
                bool pausedAfterReturn = Paused(game);
                game.Step(16);

                Assert.Equal(frozen, afterPause);
                Assert.Equal(Chosen, Harness.Pixel(returnChosen, 30, 660));
                Assert.Equal(NotChosen, Harness.Pixel(returnChosen, 1130, 660));
                Assert.Equal(NotChosen, Harness.Pixel(quitChosen, 30, 660));
                Assert.Equal(Chosen, Harness.Pixel(quitChosen, 1130, 660));
                Assert.False(pausedAfterReturn);
                Assert.Equal(Level.Level_Type.LEVEL_1, Stage(game));
                // One step after returning must move the wave, which shows that updates have
                // resumed.
                Assert.NotEqual(frozen, WaveOf(game).Position);

                ReachEnd(game);
                // Escape is ignored while the next level loads and pauses only once loading has
                // finished.
                Harness.Tap(game, Keys.Escape);
                Assert.False(Paused(game));
                Harness.FinishLoading(game);
                Harness.Tap(game, Keys.Escape);
                Assert.True(Paused(game));
                Harness.Tap(game, Keys.Right);
                Harness.Tap(game, Keys.Enter);
                Assert.False(Paused(game));
                Assert.Equal(Level.Level_Type.LEVEL_MENU, Stage(game));
            });
        }

        [Fact]
        public void Exit_on_the_menu_closes_the_game()
        {
            _mFixture.Run(() =>
            {
                TestGame game = _mFixture.Game;
                Harness.ToMenu(game);
                Harness.Tap(game, Keys.Down);
                Harness.Tap(game, Keys.Enter);
                // The flag is read before it is cleared, and cleared before the assert, so the
                // shared game does not stop even if the assertion fails.
                bool exiting = Harness.Field<bool>(game, "_shouldExit");
                Harness.SetField(game, "_shouldExit", false);

                Assert.True(exiting);
            });
        }

        [Fact]
        public void A_fade_started_after_another_one_ran_out_runs_to_its_end()
        {
            _mFixture.Run(() =>
            {
                Harness.FinishLoading(_mFixture.Game);
                FadeManager fade = FadeManager.Singleton;
                // A fade of 100 is given three updates of 60, which is 180 in all and runs past
                // its end.
                fade.FadeOut(100);
                fade.Active = true;
                for (int frame = 0; frame < 3; ++frame)
                {
                    fade.Update(60);
                }
                // A new fade of 100 must not inherit the finished state; two updates of 60 make
                // 120, which reaches its end.
                fade.FadeIn(100);
                bool endedAtOnce = fade.AtEnd;
                fade.Update(60);
                fade.Update(60);
                bool ended = fade.AtEnd;
                // The singleton is made inactive before the asserts, so later tests find no fade
                // running.
                fade.Active = false;

                Assert.False(endedAtOnce);
                Assert.True(ended);
            });
        }
    }
}
