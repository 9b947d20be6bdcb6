/*
 * Checks what the wave meets in Level 1, on the shared game thread: walls that reflect it or let a
 * grown wave pass, a flow that pushes it, a checkpoint that respawns it, and the end checkpoint
 * that asks for the next stage. Each level test builds Level 1 from textures made in the test
 * through BuildLevel and reads the wave by reflection. It then places the wave, steps the level
 * and disposes the level before any assert, so a failing assert leaves no live level behind. The
 * last two tests use bare sprites in a fresh scene to check shape tests, offsets and the queue of
 * moved volumes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Wave_me.Tests
{
    /// <summary>
    /// Every class in the "Game" collection shares one GameFixture, and xUnit does not run tests
    /// from the same collection in parallel.
    /// </summary>
    [Collection("Game")]
    public class CollisionTests
    {
        // Level 1's map cell (2, 2) is tile 47 at (512, 512); a 64-pixel tile at scale 2 ends at 640.
        const int WallTile = 47;
        /// <summary>
        /// This point is 12 pixels left of the wall's edge at 512, and y 576 is the middle of the
        /// wall's 512 to 640 span, so a wave heading along +X meets the wall within one 16 ms step.
        /// </summary>
        static readonly Vector2 BeforeWall = new Vector2(500, 576);
        // Flow tile 1 covers (3776, 43) to (3840, 107).
        static readonly Vector2 InFlow = new Vector2(3800, 70);
        /// <summary>
        /// A spot away from both the wall and the flow tile, used where a step must run without
        /// either of them touching the wave.
        /// </summary>
        static readonly Vector2 Nowhere = new Vector2(100, 300);

        readonly GameFixture _mFixture;

        /// <summary>
        /// xUnit passes the collection's single fixture here, so every test class drives the same
        /// game.
        /// </summary>
        public CollisionTests(GameFixture _Fixture)
        {
            _mFixture = _Fixture;
        }

        // Level 1 through its own Init, with a wall tile whose normal map is one flat colour and a
        // painted flow tile whose normals point down (+Y), kind 2.
        Level1 BuildLevel(Color _WallNormal)
        {
            TestGame game = _mFixture.Game;
            // Finishes any pending load and unpauses, so the level starts from the menu whatever
            // state the previous test left.
            Harness.ToMenu(game);
            GraphicsDevice device = game.GraphicsDevice;
            // Serves the textures put in Textures by name and falls back to the Resources folder
            // for every other asset Level1 asks for.
            TestContent content = new TestContent(game);
            Texture2D loader = new Texture2D(device, 22, 69);
            Color[] cells = new Color[22 * 69];
            // The array is row-major and 22 wide, and every other entry stays at default(Color),
            // which is transparent. Index 46 is 2 × 22 + 2, so the single red pixel is column 2,
            // row 2: the cell named above.
            cells[WallTile - 1] = Color.Red;
            loader.SetData(cells);
            content.Textures["Graphics/Sprites/Level_1/Map/Level_1_Loader"] = loader;
            // Map textures are looked up by tile number, so both names must end in WallTile.
            content.Textures["Graphics/Sprites/Level_1/Map/Level_1_Diffuse_" + WallTile] = Harness.MakeTexture(device, 64, 64, Color.White);
            // The tests put the wall's kind in the blue channel (0, 1 or 3). Color.Transparent,
            // used by the other tests, sets every channel to 0.
            content.Textures["Graphics/Sprites/Level_1/Map/Level_1_Normal_" + WallTile] = Harness.MakeTexture(device, 64, 64, _WallNormal);
            content.Textures["Graphics/Sprites/Level_1/Flow/Lvl_1_Flow_Diffuse_1"] = Harness.MakeTexture(device, 26 * 32, 32, Color.White);
            // Green 255 against the 128 midpoint is the downward normal named above, and blue 2 is
            // its kind.
            content.Textures["Graphics/Sprites/Level_1/Flow/Lvl_1_Flow_Normal_1"] = Harness.MakeTexture(device, 32, 32, new Color(128, 255, 2, 255));
            // All textures are registered before the level is built and initialised, since either
            // step may load them through content.
            Level1 level = new Level1(game, content);
            level.Init();
            return level;
        }

        static Wave WaveOf(Level _Level)
        {
            // Harness.Field walks base types, so a field declared on Level is found from a Level1
            // instance.
            return Harness.Field<Wave>(_Level, "_mWave");
        }

        /// <summary>
        /// Direction is an angle: 0 heads along +X, and a wall hit turns it to Pi, as the wall
        /// tests assert.
        /// </summary>
        static void Place(Wave _Wave, Vector2 _Position, float _Direction)
        {
            _Wave.Position = _Position;
            _Wave.Direction = _Direction;
        }

        static int ActiveCues(string _Name)
        {
            // Reads the engine's private cue list by reflection. Tests compare counts before and
            // after, so cues left by earlier tests do not affect the result.
            return Harness.Field<List<Cue>>(SoundManager.Singleton._mAudioEngine, "ActiveCues").Count(cue => cue.Name == _Name);
        }

        [Theory]
        [InlineData(0, Level1.LIFE_LOSE_BOUND, "Play_Collision_Clean")]
        [InlineData(3, Level1.LIFE_LOSE_BOUND_SPECIAL, "Play_Collision_Altered")]
        public void A_wall_reflects_the_wave_costs_health_plays_its_cue_and_restarts_the_shock(byte _Kind, float _Cost, string _Cue)
        {
            _mFixture.Run(() =>
            {
                // Kind 0 expects LIFE_LOSE_BOUND and the clean cue; kind 3 expects
                // LIFE_LOSE_BOUND_SPECIAL and the altered cue.
                Level1 level = BuildLevel(new Color(0, 128, (int)_Kind, 255));
                Wave wave = WaveOf(level);
                Sprite shock = Harness.Field<Sprite>(wave, "_mSprWaveChock");
                // The shock is parked on frame 5, so reading frame 0 afterwards proves the hit
                // restarted it rather than left it running.
                shock._mCurrentFrame = 5;
                // Counted before the hit, so the assert can demand exactly one new cue of this
                // name.
                int cues = ActiveCues(_Cue);
                Place(wave, BeforeWall, 0);

                level.Update(16);
                level.Dispose();

                // Direction 0 must become Pi, a full reversal, and the wave must not end past
                // where it started.
                Assert.Equal(MathHelper.Pi, wave.Direction, 3);
                Assert.Equal(Level1.HEALTH - _Cost, wave._mHealth, 3);
                Assert.True(wave.Position.X <= BeforeWall.X);
                Assert.Equal(cues + 1, ActiveCues(_Cue));
                Assert.True(shock.Play);
                Assert.Equal(0, shock._mCurrentFrame);
            });
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void A_traversable_wall_stops_a_small_wave_and_lets_a_grown_one_through(bool _Grow)
        {
            _mFixture.Run(() =>
            {
                Level1 level = BuildLevel(new Color(0, 128, 1, 255));
                Wave wave = WaveOf(level);
                if (_Grow)
                {
                    // Press adds the key to MonoGame's keyboard list and refreshes InputManager at
                    // once, because these wave updates run outside the game's Step.
                    Harness.Press(Keys.Space);
                    // 45 updates of 16 ms hold the key for 720 ms. Each update first puts the wave
                    // back at Nowhere, so it grows in place and cannot drift into the wall early.
                    for (int frame = 0; frame < 45; ++frame)
                    {
                        Place(wave, Nowhere, 0);
                        wave.Update(16);
                    }
                }
                Place(wave, BeforeWall, 0);
                level.Update(16);
                // Released before the asserts, so a failed assert cannot leave Space held down for
                // the next test.
                Harness.Release(Keys.Space);
                level.Dispose();

                // Growth is expected to pass SIZE_TRAVERSABLE only when Space was held. The grown
                // wave keeps heading 0 and moves on past its start, while the small one turns back
                // to Pi.
                Assert.Equal(_Grow, wave.Size >= Level1.SIZE_TRAVERSABLE);
                Assert.Equal(_Grow ? 0 : MathHelper.Pi, wave.Direction, 3);
                Assert.Equal(_Grow, wave.Position.X > BeforeWall.X);
            });
        }

        [Fact]
        public void A_flow_pushes_the_wave_along_it_and_the_level_sends_its_state_to_the_audio_engine()
        {
            _mFixture.Run(() =>
            {
                Level1 level = BuildLevel(Color.Transparent);
                Wave wave = WaveOf(level);
                Place(wave, InFlow, 0);
                // Three 16 ms steps inside the flow tile give it time to change both the wave's
                // position and its heading.
                for (int frame = 0; frame < 3; ++frame)
                {
                    level.Update(16);
                }
                level.Dispose();

                AudioEngine engine = SoundManager.Singleton._mAudioEngine;
                Assert.True(wave.Position.Y > InFlow.Y);
                // A heading between 0 and Pi/2 means it has turned from +X toward +Y, the flow's
                // downward normal.
                Assert.True(wave.Direction > 0 && wave.Direction < MathHelper.PiOver2);
                Assert.Equal(3, wave._mVolSpecialZone);
                // The level is expected to publish Wind as the wave's special-zone volume, Wave as
                // its size, and Life as the health lost so far.
                Assert.Equal(3, engine.GetGlobalVariable("Wind"));
                Assert.Equal(wave.Size, engine.GetGlobalVariable("Wave"));
                Assert.Equal(Level1.HEALTH - wave._mHealth, engine.GetGlobalVariable("Life"));
            });
        }

        [Fact]
        public void A_reached_checkpoint_becomes_the_respawn_point_with_its_health_and_moves_the_camera()
        {
            _mFixture.Run(() =>
            {
                Level1 level = BuildLevel(Color.Transparent);
                Wave wave = WaveOf(level);
                CheckPoint checkPoint = level.GetCheckList()[1];
                // Health is lowered before the checkpoint is reached. The respawn assert then
                // shows the wave takes the checkpoint's own respawn health.
                wave._mHealth = 50;
                Place(wave, checkPoint._mCheckBlock.Position, 0);
                level.Update(16);
                // Read between the two steps: the first step registers the checkpoint, the second
                // uses it.
                CheckPoint reached = Harness.Field<CheckPoint>(wave, "_mCurrentCheckPoint");

                Place(wave, Nowhere, 0);
                // Health below zero on the next step is expected to respawn the wave at the
                // reached checkpoint. It should get that checkpoint's respawn health and exit
                // direction, and the camera should move exactly onto the checkpoint's block.
                wave._mHealth = -1;
                level.Update(16);
                level.Dispose();

                Assert.Same(checkPoint, reached);
                Assert.True(Vector2.Distance(checkPoint._mCheckBlock.Position, wave.Position) < 10);
                Assert.Equal(checkPoint._mHealthRespawn, wave._mHealth);
                Assert.Equal(checkPoint._mDirExit, wave.Direction, 3);
                Assert.Equal(checkPoint._mCheckBlock.Position, level._mCamera.Position);
            });
        }

        [Fact]
        public void The_end_checkpoint_asks_the_game_for_the_next_stage()
        {
            _mFixture.Run(() =>
            {
                Level1 level = BuildLevel(Color.Transparent);
                Wave wave = WaveOf(level);
                List<CheckPoint> checkPoints = level.GetCheckList();
                // The last checkpoint in the list is taken as the end of the stage.
                Place(wave, checkPoints[checkPoints.Count - 1]._mCheckBlock.Position, 0);

                level.Update(16);
                level.Dispose();

                // The current level is still LEVEL_1 while the loading flag is set, which shows
                // the stage change was requested, not completed, within this step.
                Assert.Equal(Level.Level_Type.LEVEL_1, Harness.Current(_mFixture.Game)._mLevelType);
                Assert.True(Harness.Loading(_mFixture.Game));
            });
        }

        [Fact]
        public void Box_sphere_and_segment_meet_by_shape_not_by_bounds_and_the_offset_moves_the_tested_volume()
        {
            _mFixture.Run(() =>
            {
                TestContent content = Harness.Blocks(_mFixture.Game);
                uint scene = SceneManager.Singleton.CreateScene();
                Sprite box = SceneManager.Singleton.GetNewSprite("block", content, scene);
                // The box is never moved, so its 32-pixel square spans 0 to 32. The two spheres
                // are centred on their positions through origin (16, 16).
                box.SetBoundingBox(80);
                Sprite sphere = SceneManager.Singleton.GetNewSprite("block", content, scene);
                sphere.Origin = new Vector2(16, 16);
                sphere.Position = new Vector2(100, 100);
                sphere.SetBoundingSphere(81);
                Sprite probe = SceneManager.Singleton.GetNewSprite("block", content, scene);
                probe.Origin = new Vector2(16, 16);
                probe.SetBoundingSphere(82);

                probe.Position = new Vector2(60, 16);
                // The probe's centre at x 60 is 28 past the box edge. Offset -10 leaves it 18
                // away, beyond its radius of 16. Offset -14 leaves it 14 away, so the shapes
                // overlap.
                bool farFromBox = CollisionsManager.Singleton.Collide(probe, 80, new Vector2(-10, 0)) != null;
                bool offsetOntoBox = CollisionsManager.Singleton.Collide(probe, 80, new Vector2(-14, 0)) != null;
                probe.Position = new Vector2(44, 44);
                // Probe bounds 28 to 60 overlap the box's 0 to 32, but the centre is √(12² + 12²)
                // ≈ 17 from the corner (32, 32). That is beyond the radius of 16, so the corner
                // miss shows the test uses shapes, not bounds.
                bool nearCorner = CollisionsManager.Singleton.Collide(probe, 80) != null;
                probe.Position = new Vector2(140, 100);
                // The centres are 40 apart against radii summing to 32. Offset -9 brings them to
                // 31, so they touch.
                bool apart = CollisionsManager.Singleton.Collide(probe, 81) != null;
                bool offsetOntoSphere = CollisionsManager.Singleton.Collide(probe, 81, new Vector2(-9, 0)) != null;
                // Both diagonals cross the sphere's bounds; one passes 10.6 from its centre, the
                // other 17.7, beyond its radius of 16.
                BoundingSphere round = (BoundingSphere)sphere.BVolume;
                // The first segment lies on x + y = 215 and the centre (100, 100) on x + y = 200,
                // giving a distance of 15 / √2 ≈ 10.6. The second lies on x + y = 225, giving 25 /
                // √2 ≈ 17.7.
                bool segmentThrough = round.Collide(new Vector2(80, 135), new Vector2(135, 80));
                bool segmentBeside = round.Collide(new Vector2(90, 135), new Vector2(135, 90));
                // Removed before the asserts, so the sprites are gone even if an assert fails.
                SceneManager.Singleton.RemoveScene(scene);

                Assert.False(farFromBox);
                Assert.True(offsetOntoBox);
                Assert.False(nearCorner);
                Assert.False(apart);
                Assert.True(offsetOntoSphere);
                Assert.True(segmentThrough);
                Assert.False(segmentBeside);
            });
        }

        [Fact]
        public void A_moved_sprite_queues_its_volume_once_and_again_after_the_volume_was_refreshed()
        {
            _mFixture.Run(() =>
            {
                TestContent content = Harness.Blocks(_mFixture.Game);
                uint scene = SceneManager.Singleton.CreateScene();
                Sprite wall = SceneManager.Singleton.GetNewSprite("block", content, scene);
                wall.SetBoundingBox(84);
                Sprite probe = SceneManager.Singleton.GetNewSprite("block", content, scene);
                probe.Position = new Vector2(300, 0);
                probe.SetBoundingSphere(85);
                // The manager's lists are read by reflection. The one with id 84 holds the wall's
                // queue of volumes waiting to be refreshed.
                List<BVolumeList> lists = Harness.Field<List<BVolumeList>>(CollisionsManager.Singleton, "_mBVolumeLists");
                BVolumeList wallList = lists.Find(list => list.CollisionId == 84);

                // Ten position changes and ten scale sets all mark the same sprite, yet the queue
                // is expected to hold it once.
                for (int frame = 0; frame < 10; ++frame)
                {
                    wall.Position = new Vector2(frame, 0);
                    wall.Scale = new Vector2(1, 1);
                }
                int queued = wallList.UpdateList.Count;
                // The wall is still near x 0 to 9 and the probe at 300, so there is no hit. The
                // assert that moving the wall again queues it as 1, not 2, shows this Collide
                // empties the queue while refreshing the volume.
                bool before = CollisionsManager.Singleton.Collide(probe, 84) != null;
                wall.Position = new Vector2(300, 0);
                int queuedAgain = wallList.UpdateList.Count;
                // Hits only if the refreshed volume follows the wall onto the probe at x 300.
                bool after = CollisionsManager.Singleton.Collide(probe, 84) != null;
                SceneManager.Singleton.RemoveScene(scene);

                Assert.Equal(1, queued);
                Assert.False(before);
                Assert.Equal(1, queuedAgain);
                Assert.True(after);
            });
        }
    }
}
