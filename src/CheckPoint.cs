/*
 * Builds one checkpoint from two sprites at the same position: a hidden sprite that only carries
 * the collision box from SetBoundingBox(2), and a looping animated sprite. Init also stores the
 * exit direction and health values given by the caller and assigns the next id, so the object's
 * sprites and id are unset until Init has run.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Wave_me
{
    public class CheckPoint
    {
        public Sprite _mCheckBlock;
        public float _mDirExit;
        public float _mHealthRespawn;
        public Boolean _mEndLevel;
        public Sprite _mAnim;
        /// <summary>
        /// Shared by all instances; each Init call takes its current value as _mId and then
        /// increments it, so ids follow Init order starting at 0.
        /// </summary>
        static int _mStatId;
        public int _mId;

        public CheckPoint()
        {


        }

        public void Init(string _Name, ContentManager _ContentManager, uint _SceneId, Vector2 _Position, float _ExitDirection, float _HealthRespawn)
        {
            _mCheckBlock = SceneManager.Singleton.GetNewSprite(_Name, _ContentManager, _SceneId);
            _mCheckBlock.Origin = new Vector2(_mCheckBlock.Width / 2, _mCheckBlock.Height / 2);
            _mCheckBlock.Position = _Position;
            _mCheckBlock.Depth = 0.5f;
            _mCheckBlock.Visible = false;
            _mCheckBlock.SetBoundingBox(2);

            _mAnim = SceneManager.Singleton.GetNewSprite("Graphics/Sprites/Checkpoint/Checkpoint_Anim", _ContentManager, _SceneId, 6, 10);
            _mAnim.Loop = true;
            _mAnim.Position = _Position;
            _mAnim.Origin = new Vector2(_mAnim.Width / 2, _mAnim.Height / 2);
            _mAnim.Depth = 0.5f;

            _mDirExit = _ExitDirection;
            _mHealthRespawn = _HealthRespawn;
            _mId = _mStatId++;
        }
    }
}
