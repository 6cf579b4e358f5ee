/*
 * Sorts activity cells by ICellSort status, then by sort value. For example, status 0 with sort 9
 * against status 2 with sort 1 gives -10 + 1 = -9, so the status-0 cell comes first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CopyActSortFunc {
    public void Sort(List<GameObject> listSort) {

        listSort.Sort((GameObject x, GameObject y) => {
            ICellSort lx = x.GetComponent<ICellSort>();
            ICellSort ly = y.GetComponent<ICellSort>();

            int cos = lx.GetCurStatus().CompareTo(ly.GetCurStatus());
            int so = lx.GetSort().CompareTo(ly.GetSort());
            int co = cos * 10 + so;
            return co.CompareTo(0);
        });
    }
}
