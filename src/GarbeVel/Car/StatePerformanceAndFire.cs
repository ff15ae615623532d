/*
 * Two car controller states that keep the car applying resistance, moving and turning on every
 * frame while they are active. On entry each state sends its down command and a seven-flag
 * notification, and on exit it sends the matching up command. Each state refuses some target
 * states in CheckExitState.
 */
using UnityEngine;

namespace GarbeVel.Car
{
    public class StatePerformance:StateBase
    {
        public StatePerformance(CarController target) : base(target, CarState.Performance) { }

        public override void OnEnterState()
        {
            APIUtility.SendCommand(APICommand.PerformanceDown, null);
            // Seven flags sent with the notification; this pattern differs from the fire state's
            // only in the last two positions.
            bool[] temp = new bool[] { true, true, false, false, false, true, false };
            GlobalFunction.SendNotification(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1538), temp);

        }
        public override void OnStayState()
        {
            // Order per frame: resistance first, then forward movement, turning and reverse
            // turning.
            m_Target.ApplyResistance();
            m_Target.Moving();
            m_Target.Turning();
            m_Target.BackTurning();
        }
        /// <summary>
        /// Returns false for OpenDoor, Reset and Transforming, and true for any other state,
        /// including Fire.
        /// </summary>
        public override bool CheckExitState(CarState state)
        {

            if(state==CarState.OpenDoor)
            {
                return false;
            }
            if(state==CarState.Reset)
            {
                return false;
            }
            if(state==CarState.Transforming)
            {
                return false;
            }             
            return true;        
        }
   
        public override void OnExitState()
        {
            // Pairs with the PerformanceDown sent on entry.
            APIUtility.SendCommand(APICommand.PerformanceUp, null);
        }
    }
    public class StateFire : StateBase
    {
        public StateFire(CarController target) : base(target, CarState.Fire) { }

        public override void OnEnterState()
        {
            APIUtility.SendCommand(APICommand.FireDown, null);
            bool[] temp = new bool[] { true, true, false, false, false, false, true };
            GlobalFunction.SendNotification(dcX0B36BwBKaqNrZBJ.M18SFxoHtpedhJjMK9.O5RhFwsPCb(1538), temp);
        }
        public override void OnStayState()
        {
            m_Target.ApplyResistance();
            m_Target.Moving();
            m_Target.Turning();
            m_Target.BackTurning();
        }
        /// <summary>
        /// Stricter than the performance state: Performance is also refused, along with Reset,
        /// OpenDoor and Transforming.
        /// </summary>
        public override bool CheckExitState(CarState state)
        {
            if(state==CarState.Reset)
            {
                return false;
            }
            if(state== CarState.OpenDoor)
            {
                return false;
            }
            if(state==CarState.Performance)
            {
                return false;
            }
            if(state==CarState.Transforming)
            {
                return false;
            }
            return true;
        }
        public override void OnExitState()
        {
            // Pairs with the FireDown sent on entry.
            APIUtility.SendCommand(APICommand.FireUp, null);
        }
    } 
}
