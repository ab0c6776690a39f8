using UnityEngine;
using GameMath;

namespace Battle
{
    public class ConfirmStatePhase1 : Phase
    {
        /// <summary>
        /// Unity calls Awake before any Start, so _id is set early.
        /// </summary>
        private void Awake()
        {
            this._id = Infomation.PhaseID.CONFIRM_STATE1;
        }
    }
}
