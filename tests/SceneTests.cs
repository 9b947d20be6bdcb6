/*
 * Checks the scene manager on the shared game thread: draw order, visibility and backgrounds in
 * screen pixels, sprite animation, particle keyframe blending, camera following, and how clearing
 * or removing a scene affects sprites and bounding volumes. Each test creates its own scene
 * through SceneManager.Singleton and removes it when done, so sprites and volumes do not reach
 * other tests.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace Wave_me.Tests
{
    [Collection("Game")]
    public class SceneTests
    {
        readonly GameFixture _mFixture;

        public SceneTests(GameFixture _Fixture)
        {
            _mFixture = _Fixture;
        }

        /// <summary>
        /// Uses the whole viewport with the centre at its middle. A zoom-1 camera placed at (640,
        /// 360) is what lets the draw test's pixel checks use world coordinates as screen pixels.
        /// </summary>
        static Camera ScreenCamera(uint _Scene)
        {
            Camera camera = SceneManager.Singleton.GetNewCamera(_Scene);
            camera.SetViewportParam(0, 0, 1, 1, 0.5f, 0.5f);
            camera.Position = new Vector2(640, 360);
            camera.Zoom = new Vector2(1, 1);
            return camera;
        }

        [Fact]
        public void DrawScene_puts_backgrounds_behind_and_sprites_back_to_front_in_screen_pixels()
        {
            _mFixture.Run(() =>
            {
                TestGame game = _mFixture.Game;
                TestContent content = new TestContent(game);
                content.Textures["red"] = Harness.MakeTexture(game.GraphicsDevice, 20, 20, Color.Red);
                content.Textures["green"] = Harness.MakeTexture(game.GraphicsDevice, 20, 20, Color.Lime);
                content.Textures["blue"] = Harness.MakeTexture(game.GraphicsDevice, 20, 20, Color.Blue);
                // The background is 8 pixels square; scaled by 20, it covers 0 to 160 on both
                // axes.
                content.Textures["yellow"] = Harness.MakeTexture(game.GraphicsDevice, 8, 8, Color.Yellow);
                uint scene = SceneManager.Singleton.CreateScene();
                ScreenCamera(scene);

                // The green sprite spans 105 to 125 at depth 0.1, and the red one 100 to 120 at
                // depth 0.8. The lower depth is expected in front.
                Sprite near = SceneManager.Singleton.GetNewSprite("green", content, scene);
                near.Position = new Vector2(105, 105);
                near.Depth = 0.1f;
                Sprite far = SceneManager.Singleton.GetNewSprite("red", content, scene);
                far.Position = new Vector2(100, 100);
                far.Depth = 0.8f;
                Sprite hidden = SceneManager.Singleton.GetNewSprite("blue", content, scene);
                hidden.Position = new Vector2(110, 110);
                // The invisible blue square would span 110 to 130, so pixel (128, 128) would show
                // blue if it were drawn.
                hidden.Visible = false;
                Background bg = SceneManager.Singleton.GetNewBackground("yellow", content, scene);
                bg.Scale = new Vector2(20, 20);
                bg.Depth = 0.9f;

                SpriteBatch batch = new SpriteBatch(game.GraphicsDevice);
                GraphicsDeviceManager graphics = Harness.Field<GraphicsDeviceManager>(game, "_mGraphics");
                // Capture draws into an offscreen target cleared to black and returns its pixels,
                // so black marks where nothing was drawn.
                Color[] pixels = Harness.Capture(game.GraphicsDevice, () => SceneManager.Singleton.DrawScene(batch, graphics, scene));
                SceneManager.Singleton.RemoveScene(scene);

                // (102, 102) is covered only by red. (115, 115) is covered by both sprites and
                // shows the nearer green. (122, 122) is covered only by green. (128, 128) shows
                // only the background. (170, 170) is past the background's 160.
                Assert.Equal(Color.Yellow, Harness.Pixel(pixels, 0, 0));
                Assert.Equal(Color.Red, Harness.Pixel(pixels, 102, 102));
                Assert.Equal(Color.Lime, Harness.Pixel(pixels, 115, 115));
                Assert.Equal(Color.Lime, Harness.Pixel(pixels, 122, 122));
                Assert.Equal(Color.Yellow, Harness.Pixel(pixels, 128, 128));
                Assert.Equal(Color.Black, Harness.Pixel(pixels, 170, 170));
            });
        }

        [Fact]
        public void Update_loops_an_animation_and_stops_one_that_does_not_loop_on_its_last_frame()
        {
            _mFixture.Run(() =>
            {
                TestContent content = new TestContent(_mFixture.Game);
                content.Textures["sheet"] = Harness.MakeTexture(_mFixture.Game.GraphicsDevice, 40, 10, Color.White);
                uint scene = SceneManager.Singleton.CreateScene();
                // A 40 by 10 sheet cut into 4 frames gives each frame a size of 10 by 10.
                Sprite looped = SceneManager.Singleton.GetNewSprite("sheet", content, scene, 4, 10);
                looped.Loop = true;
                Sprite once = SceneManager.Singleton.GetNewSprite("sheet", content, scene, 4, 10);
                Sprite still = SceneManager.Singleton.GetNewSprite("sheet", content, scene, 4, 10);
                still.Play = false;

                Assert.Equal(new Vector2(10, 10), looped.Size);
                // Five 100 ms updates advance one frame each in these sprites. The looping sprite
                // goes 0, 1, 2, 3, 0, 1. The other stops at 3, its last frame, and clears Play.
                for (int frame = 0; frame < 5; ++frame)
                {
                    SceneManager.Singleton.Update(100);
                }
                SceneManager.Singleton.RemoveScene(scene);

                Assert.Equal(1, looped._mCurrentFrame);
                Assert.True(looped.Play);
                Assert.Equal(3, once._mCurrentFrame);
                Assert.False(once.Play);
                Assert.Equal(0, still._mCurrentFrame);
                // Restart still returns the frame to 0 after the scene is removed.
                once.Restart();
                Assert.Equal(0, once._mCurrentFrame);
            });
        }

        [Fact]
        public void A_particle_blends_between_two_keyframes_and_never_past_the_later_one()
        {
            _mFixture.Run(() =>
            {
                uint scene = SceneManager.Singleton.CreateScene();
                List<ParticleParameters> keys = new List<ParticleParameters>();
                keys.Add(new ParticleParameters(0, 1, new Vector2(1), 0, Vector2.Zero, 0));
                keys.Add(new ParticleParameters(0.5f, 1, new Vector2(2), 0, Vector2.Zero, 0));
                keys.Add(new ParticleParameters(0.5f, 1, new Vector2(3), 0, Vector2.Zero, 0));
                Particle particle = new Particle("block", Harness.Blocks(_mFixture.Game), scene, Vector2.Zero, Vector2.Zero, 0.5f, 100, keys);
                Sprite sprite = Harness.Field<Sprite>(particle, "_mSprite");

                // After 25 ms the scale is 1.5, midway between the first two keyframes' 1 and 2.
                particle.Update(25);
                Vector2 halfway = sprite.Scale;
                // At 80 ms the scale holds at 2 instead of blending beyond it, and a further 10 ms
                // brings it to 3.
                particle.Update(55);
                Vector2 past = sprite.Scale;
                particle.Update(10);
                Vector2 sameTime = sprite.Scale;
                SceneManager.Singleton.RemoveScene(scene);

                Assert.Equal(new Vector2(1.5f), halfway);
                Assert.Equal(new Vector2(2), past);
                Assert.Equal(new Vector2(3), sameTime);
            });
        }

        [Fact]
        public void A_camera_with_speed_follows_its_focus_and_one_without_stays()
        {
            _mFixture.Run(() =>
            {
                uint scene = SceneManager.Singleton.CreateScene();
                Camera fixedCamera = ScreenCamera(scene);
                // This camera's speed is never set, so its far-away focus must leave it where
                // ScreenCamera placed it.
                fixedCamera.Focus = new Vector2(5000, 5000);
                Camera following = SceneManager.Singleton.GetNewCamera(scene);
                following.Position = new Vector2(0, 0);
                following.Speed = 2;
                following.Focus = new Vector2(1000, 0);

                // One 100 ms update at speed 2 moves the camera 200 pixels toward its focus. The
                // following 100 updates must leave it at 1000 rather than overshoot.
                SceneManager.Singleton.Update(100);
                Vector2 afterOneFrame = following.Position;
                for (int frame = 0; frame < 100; ++frame)
                {
                    SceneManager.Singleton.Update(100);
                }
                SceneManager.Singleton.RemoveScene(scene);

                Assert.Equal(new Vector2(640, 360), fixedCamera.Position);
                Assert.Equal(200, afterOneFrame.X, 3);
                Assert.Equal(1000, following.Position.X, 1);
            });
        }

        [Fact]
        public void ClearScene_drops_the_bounding_volumes_of_its_sprites_and_a_removed_id_takes_sprites_again()
        {
            _mFixture.Run(() =>
            {
                TestContent content = Harness.Blocks(_mFixture.Game);
                uint scene = SceneManager.Singleton.CreateScene();
                // The probe sits in its own scene, so clearing the wall's scene leaves the probe
                // and its volume in place.
                uint probeScene = SceneManager.Singleton.CreateScene();
                Sprite wall = SceneManager.Singleton.GetNewSprite("block", content, scene);
                wall.SetBoundingBox(90);
                Sprite probe = SceneManager.Singleton.GetNewSprite("block", content, probeScene);
                probe.SetBoundingSphere(91);

                // Collide returns the wall's volume object itself, not a copy or a flag.
                Assert.Same(wall.BVolume, CollisionsManager.Singleton.Collide(probe, 90));
                SceneManager.Singleton.ClearScene(scene);
                Assert.Null(CollisionsManager.Singleton.Collide(probe, 90));
                Assert.Empty(SceneManager.Singleton.GetScene(scene)._mSprites);

                SceneManager.Singleton.RemoveScene(scene);
                // A removed scene id can take sprites again, and they show up in that scene's
                // sprite list.
                Sprite again = SceneManager.Singleton.GetNewSprite("block", content, scene);
                Assert.Contains(again, SceneManager.Singleton.GetScene(scene)._mSprites);
                SceneManager.Singleton.RemoveScene(scene);
                SceneManager.Singleton.RemoveScene(probeScene);
            });
        }
    }
}
