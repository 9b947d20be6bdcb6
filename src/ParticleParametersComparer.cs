/*
 * Orders keyframes by ascending TimeCoef for the sort in Particle. Equal TimeCoefs compare as 0,
 * and List.Sort is unstable, so the relative order of such keyframes is not kept.
 */
using System.Collections.Generic;

namespace Wave_me
{
    /**
    * Fournit des fonctions pour trier selon le TimeCoef des paramètres
    */
    public class ParticleParametersComparer : IComparer<ParticleParameters>
    {
        /**
        * Fournit une fonction pour trier plusieurs paramètres selon leur TimeCoef
        */
        public int Compare(ParticleParameters _Parameters1, ParticleParameters _Parameters2)
        {
            if (_Parameters1.TimeCoef > _Parameters2.TimeCoef)
            {
                return 1;
            }
            else if (_Parameters1.TimeCoef < _Parameters2.TimeCoef)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
}
