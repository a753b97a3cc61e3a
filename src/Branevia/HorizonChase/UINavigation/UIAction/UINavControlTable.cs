/*
 * Grid of navigation controls in which rows may hold null gaps and vertical moves keep the current
 * column. A horizontal move advances only when control wrapping is on or a non-null control exists
 * further in that direction. A vertical move steps row by row, skipping rows that are null, have
 * no available controls or have no control at the old column, then reapplies the old column. Since
 * row wrapping stays off, the search stops at the first or last row. Every move passes the
 * previously active control to CheckControlChange before returning the new active control.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Branevia.HorizonChase.UINavigation.UIAction {
	public class UINavControlTable : UINavControlGrid {
		[SerializeField]
		private bool m_wrapControls;

		/// <summary>
		/// Only ever false here, so the wrap branches in PreviousRow and NextRow are not taken.
		/// </summary>
		private bool m_wrapRows = false;

		public UINavControlTable(){
			m_rows = new List<UINavControlRow>();
		}

		public override UINavControl PreviousControl(bool p_invertWrapOrder = false) {
			var oldControl = ActiveControl;
			if (oldControl == null)
				return null;
			
			if (m_wrapControls || HasMoreControlsBefore(CurrentRow.CurrentIndex))
				CurrentRow.NavigateBackwards();

			CheckControlChange(oldControl);
			return ActiveControl;
		}

		public override UINavControl NextControl(bool p_invertWrapOrder = false) {
			var oldControl = ActiveControl;
			if (oldControl == null)
				return null;

			if (m_wrapControls || HasMoreControlsAfter(CurrentRow.CurrentIndex))
				CurrentRow.NavigateForwards();

			CheckControlChange(oldControl);
			return ActiveControl;
		}


		public override UINavControl PreviousRow() {
			if (CurrentRow == null)
				return null;

			var oldControl = ActiveControl;
			int oldColumnIdx= CurrentRow.CurrentIndex;

			if (m_rows.Count > 1){
				int originalRow = m_currentRow;
				do{
					m_currentRow--;
					if (m_currentRow < 0){
						if (m_wrapRows){
							m_currentRow = m_rows.Count - 1;
						}else{
							m_currentRow = originalRow;
							break;
						}					
					}
					// Reaching the starting row again after a full wrap ends the search instead of
					// looping forever.
					if (m_currentRow == originalRow)
						break;
				} while (CurrentRow == null || !CurrentRow.HasAvailableControls || CurrentRow != null && CurrentRow.Controls[oldColumnIdx] == null);

				// The old column is reapplied to whichever row is now current. If no row
				// qualified, m_currentRow has been restored to its original value.
				SetRowIndex(oldColumnIdx);
			}

			CheckControlChange(oldControl);
			return ActiveControl;
		}

		public override UINavControl NextRow() {
			if (CurrentRow == null)
				return null;

			var oldControl = ActiveControl;
			int oldColumnIdx = CurrentRow.CurrentIndex;

			if (m_rows.Count > 1) {
				int originalRow = m_currentRow;
				do {
					m_currentRow++;
					if (m_currentRow > m_rows.Count - 1) {
						if (m_wrapRows) {
							m_currentRow = 0;
						} else {
							m_currentRow = originalRow;
							break;
						}
					}
					if (m_currentRow == originalRow)
						break;
				} while (CurrentRow == null || !CurrentRow.HasAvailableControls || CurrentRow != null && CurrentRow.Controls[oldColumnIdx] == null);

				SetRowIndex(oldColumnIdx);
			}
				
			CheckControlChange(oldControl);
			return ActiveControl;
		}

		private bool HasMoreControlsBefore(int p_index){
			for (int i = p_index - 1; i >= 0; i--) {
				if (CurrentRow.Controls[i] != null)
					return true;
			}
			return false;
		}

		private bool HasMoreControlsAfter(int p_index){
			for (int i = p_index + 1; i < CurrentRow.Size; i++) {
				if (CurrentRow.Controls[i] != null)
					return true;
			}
			return false;
		}

	}
}
