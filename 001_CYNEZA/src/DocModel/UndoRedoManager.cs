using System.Collections;

namespace CYNEZA.DocModel
{
	/// <summary>
	/// Stores editor states in a list where index 0 is the original state and m_undoCounter points
	/// at the current state; -1 means nothing has been recorded yet.
	/// </summary>
	public class UndoRedoManager
	{
		private ArrayList m_array = new ArrayList();
		private int m_maxLength = 25;
		private int m_undoCounter = -1;

		public UndoRedoManager()
		{
		}

		public int MaxLength
		{
			set
			{
				m_maxLength = value;
			}
			get
			{
				return m_maxLength;
			}
		}

		public bool CanUndo
		{
			get
			{
				if (m_undoCounter > 0)
					return true;
				else
					return false;
			}
		}

		public bool CanRedo
		{
			get
			{
				if (m_undoCounter < (m_array.Count - 1))
					return true;
				else
					return false;
			}
		}

		///<summary>Empty the undo buffer</summary>
		public void Clear()
		{
			m_array.Clear();
			m_undoCounter = -1;
		}

		///<summary>Put the curernt state onto the undo stack</summary>
		public void SetUndo(object state)
		{
				// If the pointer is not at the end then remove everything above it first
				if (m_undoCounter < m_array.Count - 1)
				{
					// Walks downward so that removing an item never shifts the indexes still to be
					// visited.
					for (int i = m_array.Count-1; i > m_undoCounter; i--)
					{
						m_array.RemoveAt(i);
					}
				}
			
				// Then add the state object to the top of the list
				m_array.Add(state);
			
				// Make sure we have less than the maximum undo levels allowed
				if (m_array.Count > m_maxLength)
				{
					// Drops index 1 rather than 0 so the original state survives trimming; the
					// counter stays put because the list did not grow.
					m_array.RemoveAt(1);
				}
				else
				{	
					// Increment the number of undo levels we have
					m_undoCounter++;
				}
		}

		///<summary>Undo the last change</summary>
		public object Undo()
		{
			// Undoing from the first state leaves the counter at -1, and the original state at
			// index 0 is returned again.
			m_undoCounter--;
			
			if (m_undoCounter >= 0)
				return m_array[m_undoCounter];
			else
				return m_array[0];
		}
		
		///<summary>Redo an undo action</summary>
		public object Redo()
		{
			// Reads the next state before moving the pointer; throws if CanRedo is false.
			object ret = m_array[m_undoCounter+1];
			m_undoCounter++;

			return ret;
		}		
	
		public object GetOriginalState()
		{
			return m_array[0];
		}
	}
}
