/*
 * Keeps one shared pair of undo and redo stacks of UndoInfo entries, each holding the object that
 * can restore a state, an action string and the state data. Changes are recorded with SetUndo.
 * Undo and Redo pop an entry, pass its action and state back to its caller's SetState, and push
 * the entry SetState returns onto the opposite stack.
 */
using System;
using System.Collections.Generic;

namespace CYNEZA.Common.Utils
{
	public class UndoInfo
	{
		private IUndoRedo m_caller;
		private string m_action;
		private object m_stateInfo;
		public UndoInfo(IUndoRedo caller, string action, object stateInfo)
		{
			this.m_caller = caller;
			this.m_action = action;
			this.m_stateInfo = stateInfo;
		}

		public string Action
		{
			get { return m_action; }
		}

		public IUndoRedo Caller
		{
			get { return m_caller; }
		}

		public object StateInfo
		{
			get { return m_stateInfo; }
		}
	}

	public class UndoRedoManager
	{
		/// <summary>
		/// Set while SetState runs, so any SetUndo call made by the restoring object is ignored
		/// instead of clearing the redo stack.
		/// </summary>
		private bool m_isUndoRedo = false;
		private static UndoRedoManager m_instance = new UndoRedoManager();
		private Stack<UndoInfo> m_undostack = new Stack<UndoInfo>();
		private Stack<UndoInfo> m_redostack = new Stack<UndoInfo>();

		private UndoRedoManager()
		{
		}

		public static UndoRedoManager GetInstance()
		{
			return m_instance;
		}

		public void SetUndo(UndoInfo info)
		{
			if (this.m_isUndoRedo == true)
				return;

			// A newly recorded change discards every redo entry, because those entries belong to
			// the branch that was undone.
			this.m_redostack.Clear();
			this.m_undostack.Push(info);
		}

		public bool Undo()
		{
			if (this.m_undostack.Count > 0)
			{
				UndoInfo undoInfo = this.m_undostack.Pop();
				try
				{
					this.m_isUndoRedo = true;
					this.m_redostack.Push(undoInfo.Caller.SetState(undoInfo.Action, undoInfo.StateInfo));
					this.m_isUndoRedo = false;
				}
				catch
				{
					// On failure the popped entry goes back on the undo stack and recording resumes.
					this.m_isUndoRedo = false;
					this.m_undostack.Push(undoInfo);
					return false;
				}
			}
			else
				return true;

			return true;
		}

		public bool Redo()
		{
			if (this.m_redostack.Count > 0)
			{
				UndoInfo undoInfo = this.m_redostack.Pop();
				try
				{
					this.m_isUndoRedo = true;
					this.m_undostack.Push(undoInfo.Caller.SetState(undoInfo.Action, undoInfo.StateInfo));
					this.m_isUndoRedo = false;
				}
				catch
				{
					this.m_isUndoRedo = false;
					this.m_redostack.Push(undoInfo);
					return false;
				}
			}
			else
				return true;

			return true;
		}

		public void Clear()
		{
			this.m_undostack.Clear();
			this.m_redostack.Clear();
		}

		public bool CanUndo
		{
			get
			{
				if (this.m_undostack.Count > 0)
					return true;
				return false;
			}
		}

		public bool CanRedo
		{
			get
			{
				if (this.m_redostack.Count > 0)
					return true;
				return false;
			}
		}
	}
}
