/*
 * Feeds a scroller with patients. RefreshList copies the given patients into Data, where a null
 * list leaves Data empty, and reloads at the current scroll position. Each cell is then bound to
 * its patient by index through PatientDetailedListItem.Init.
 */
using EnhancedUI.EnhancedScroller;
using System.Collections.Generic;

public class PatientListController : EnhancedListController
{
    public void RefreshList(List<Patient> patients)
    {
        Data.Clear();
        if (patients != null)
        {
            for (int i = 0; i < patients.Count; i++)
            {
                Data.Add(patients[i]);
            }
        }

        ScrollView.ReloadData(ScrollView.NormalizedScrollPosition);
    }

    public override void RefreshCellViewData(EnhancedScrollerCellView cellView, int dataIndex, int cellIndex)
    {
        PatientDetailedListItem patientView = cellView as PatientDetailedListItem;
        Patient patient = Data[dataIndex] as Patient;

        patientView.Init(patient);
    }
}
