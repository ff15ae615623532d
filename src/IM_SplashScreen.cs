/*
 * Plays queued splash-screen instructions back to back with no timing waits, and when it first
 * finds the queue empty it posts a FinishedSplashScreen notification with the value true.
 */
using UnityEngine;
using UnityEngine.UI;
using GarbeVel.Instruction;
using GarbeVel.Instruction.SplashScreenController;

public class IM_SplashScreen : InstructionManager<RawImage>
{
    bool m_ActiveInstructionManager = false;

    public IM_SplashScreen(RawImage rawImage) : base(rawImage) { }
    public override void ExecuteRemainInstruction()
    {
        if (queue_Instruction.Count > 0)
        {
            m_Instruction = queue_Instruction.Dequeue();
            m_Instruction.Start();
        }
        else if (m_ActiveInstructionManager == false)
        {
            // The flag is set before notifying, so the notification goes out at most once per
            // manager.
            m_ActiveInstructionManager = true;
            GlobalFunction.SendNotification(GN.FinishedSplashScreen, true);
        }
    }
}
