using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;
using Debug = UnityEngine.Debug;

public class PatternProxy : Proxy
{
	#region Varibles

	public const string PROXY_NAME = "PatternProxy";

	/// <summary>
	/// The max selection, The range of button number
	/// </summary>
	public const int MAX_SELECTION = 10;
	/// <summary>
	/// Current state, Instruction excuting
	/// </summary>
	private List<APICommand> listExecuting = new List<APICommand>();
	/// <summary>
	/// Before play state, Instruction selection
	/// </summary>
	private List<APICommand> listInstruction = new List<APICommand>();
	/// <summary>
	/// Paused state, the instructions left to excute
	/// </summary>
	private List<APICommand> listPausedSelections = new List<APICommand>();
	/// <summary>
	/// Current excuting status
	/// </summary>
	private int finishCount = 0;

	#endregion
	#region Constructor & Destructor

	public PatternProxy() : base(PROXY_NAME)
	{
	}

	#endregion

	#region Public

	/// <summary>
	/// in this function will add instruction
	/// </summary>
	/// <param name="command">Command.</param>
	public void AddInstruction(APICommand command)
	{
		// At MAX_SELECTION queued moves the host is told the pattern is full and the move is
		// dropped.
		if (listInstruction.Count >= MAX_SELECTION)
		{
			APIUtility.SendCommand(APICommand.Pattern_Full, null);
			return;
		}

		listInstruction.Add(command);
		// While paused, a new move is also appended to the remaining list, so resuming runs it
		// too.
		if (listPausedSelections.Count > 0)
		{
			listPausedSelections.Add(command);
		}
		SendNotification(PatternNotify.AddInstruction, command);
	}

	/// <summary>
	/// Start excute function
	/// </summary>
	/// <param name="bSendBySystem">If set to <c>true</c> B send by system.</param>
	public void StartExecute(bool bSendBySystem)
	{
		// With bSendBySystem true, only a paused sequence is resumed; a fresh run needs a user
		// call.
		int count = 0;
		object[] param = null;

		// already excuting
		if (listExecuting.Count > 0)
		{
			return;
		}

		// [Resume pause list] the instructions left when paused will be excuted again
		count = listPausedSelections.Count;
		if (count > 0)
		{
			param = new object[count];

			for (int i = 0; i < count; i++)
			{
				APICommand command = listPausedSelections[i];

				listExecuting.Add(command);
				param[i] = (int)command;
			}
			// The remaining list is emptied on resume, and finishCount is kept so progress
			// continues from where it paused.
			listPausedSelections.Clear();

			APIUtility.SendCommand(APICommand.Pattern_Confirm, param);
			SendNotification(PatternNotify.Showdown, finishCount);
			return;
		}

		if (bSendBySystem)
		{
			return;
		}

		// [Collect instructions] before play-button clicked, user can select the skill, that will be enqueued
		count = listInstruction.Count;
		if (count <= 0)
		{
			Debug.LogError("No any pattern need to excute");
			return;
		}

		param = new object[count];
		for (int i = 0; i < count; i++)
		{
			APICommand command = listInstruction[i];

			listExecuting.Add(command);
			param[i] = (int)command;
		}

		// set final status
		finishCount = 0;

		APIUtility.SendCommand(APICommand.Pattern_Confirm, param);
		SendNotification(PatternNotify.Showdown, finishCount);
	}
	/// <summary>
	/// Pause -> Cancel -> before click 'play-button'
	/// </summary>
	public void Pause()
	{
		// Does nothing unless moves are running; the unfinished ones move to the paused list in
		// order.
		if (listExecuting.Count == 0)
		{
			return;
		}

		// [collect pause list]
		listPausedSelections.Clear();
		listPausedSelections.AddRange(listExecuting.ToArray());

		listExecuting.Clear();

		APIUtility.SendCommand(APICommand.Stop, null);

		SendNotification(PatternNotify.ShutdownEnd, false);
	}
	/// <summary>
	/// Check Pattern is excuting
	/// true: excuting
	/// false: not excute
	/// </summary>
	/// <returns><c>true</c>, if executing was checked, <c>false</c> otherwise.</returns>
	public bool CheckExecuting()
	{
		return listExecuting.Count > 0;
	}
	/// <summary>
	/// Called when the first excuting pattern was finished.
	/// </summary>
	/// <param name="command">The finished command.</param>
	public void PatternFinish(APICommand command)
	{
		// Each finish must match, in order, the next queued move, the head of the running list
		// and, while paused, the head of the paused list; any mismatch is logged and nothing
		// advances.
		if (listExecuting.Count == 0)
		{
			Debug.LogError("listExecuting is empty");
			return;
		}

		// finishCount must be a valid index into listInstruction here, between 0 and its count
		// minus one.
		APICommand valInstruction = listInstruction[finishCount];
		APICommand valExcuting = listExecuting[0];
		if (valInstruction != valExcuting)
		{
			Debug.LogError(string.Format("listExecuting[{0}] and listInstruction[{1}] not match!!", valExcuting, valInstruction));
			return;
		}

		if (valExcuting != command)
		{
			Debug.LogError(string.Format("listExecuting[{0}] and result [{1}] not match!!", valExcuting, command));
			return;
		}

		if (listPausedSelections.Count > 0)
		{
			APICommand valPausedSelections = listPausedSelections[0];
			if (valPausedSelections != command)
			{
				Debug.LogError(string.Format("Excuting[{0}] and PausedSelections result [{1}] not match", valExcuting, command));
				return;
			}
			listPausedSelections.RemoveAt(0);
		}
		listExecuting.RemoveAt(0);

		finishCount++;

		SendNotification(PatternNotify.Showdown, finishCount);
	}
	/// <summary>
	/// Before click 'play-button', press reset
	/// </summary>
	public void Reset()
	{
		// With no queued moves, Reset does nothing and sends no UI reset.
		if (listInstruction.Count <= 0)
		{
			return;
		}

		if (listExecuting.Count > 0)
		{
			APIUtility.SendCommand(APICommand.Stop, null);
			listExecuting.Clear();
		}
		listPausedSelections.Clear();
		listInstruction.Clear();
		// Set to -1 rather than 0; StartExecute resets it to 0 before the next fresh run.
		finishCount = -1;

		SendNotification(PatternNotify.ResetUI);
	}


	#endregion

}
