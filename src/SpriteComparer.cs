/*
 * Orders sprites by descending Depth, so a sort puts larger values first, for example 0.4 before
 * 0.1. Equal depths compare as 0.
 */
using System.Collections.Generic;

namespace Wave_me
{
    /**
    * Fournit des fonctions pour trier selon la profondeur du sprite
    */
    public class SpriteComparer : IComparer<Sprite>
    {
        /**
        * Fournit une fonction pour trier plusieurs sprite selon la profondeur du sprite
        */
        public int Compare(Sprite _Spr1, Sprite _Spr2)
        {
            if (_Spr1.Depth > _Spr2.Depth)
            {
                return -1;
            }
            else if (_Spr1.Depth < _Spr2.Depth)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
