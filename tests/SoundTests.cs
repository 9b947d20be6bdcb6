/*
 * Checks sound on the shared game. The audio bank must be loaded, and the menu's ambiance cue must
 * play and leave the engine's active list once the menu is replaced. Levels 1 to 3 must play every
 * Cue field in Init, pause them in Dispose and resume them in Reset.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Xunit;

namespace Wave_me.Tests
{
    [Collection("Game")]
    public class SoundTests
    {
        readonly GameFixture _mFixture;

        public SoundTests(GameFixture _Fixture)
        {
            _mFixture = _Fixture;
        }

        static Cue Cue(Level _Level, string _Name)
        {
            return Harness.Field<Cue>(_Level, _Name);
        }

        [Fact]
        public void The_game_loads_its_audio_and_the_menu_plays_its_ambiance_until_it_is_left()
        {
            _mFixture.Run(() =>
            {
                Harness.ToMenu(_mFixture.Game);
                Cue left = Cue(Harness.Current(_mFixture.Game), "_mAmbiance_General");
                // Setting the menu again replaces the level, so the cue read before belongs to the
                // old menu.
                _mFixture.Game.SetLevel(Level.Level_Type.LEVEL_MENU);
                _mFixture.Game.Step(16);

                Assert.NotNull(Harness.Field<WaveBank>(SoundManager.Singleton, "_mWaveBank"));
                Assert.True(Cue(Harness.Current(_mFixture.Game), "_mAmbiance_General").IsPlaying);
                Assert.DoesNotContain(left, Harness.Field<List<Cue>>(SoundManager.Singleton._mAudioEngine, "ActiveCues"));
            });
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        public void A_level_plays_its_cues_in_Init_pauses_them_in_Dispose_and_resumes_them_in_Reset(int _Number)
        {
            _mFixture.Run(() =>
            {
                TestGame game = _mFixture.Game;
                Harness.ToMenu(game);
                TestContent content = new TestContent(game);
                Level level = _Number == 1 ? new Level1(game, content) : _Number == 2 ? (Level)new Level2(game, content) : new Level3(game, content);
                level.Init();
                // GetFields with NonPublic still skips private fields declared on base classes, so
                // only cues visible from the level's own type are checked.
                Cue[] cues = level.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(field => field.FieldType == typeof(Cue)).Select(field => (Cue)field.GetValue(level)).ToArray();
                bool allPlaying = cues.All(cue => cue.IsPlaying && !cue.IsPaused);

                level.Dispose();
                bool paused = cues.All(cue => cue.IsPaused);
                level.Reset();
                bool resumed = cues.All(cue => cue.IsPlaying && !cue.IsPaused);
                level.Dispose();

                // All is true over an empty array, so the count guard keeps the other checks from
                // passing with no cues found.
                Assert.True(cues.Length >= 5);
                Assert.True(allPlaying);
                Assert.True(paused);
                Assert.True(resumed);
            });
        }
    }
}
