/*
 * Shows each apparel object exactly when its paired entry in ApparrelItemIDs appears in
 * CurrentlyActiveIDs.
 */
using System;
using UnityEngine;

namespace BrireLor
{
    public class ApparrelManager : MonoBehaviour
    {
        public int[] CurrentlyActiveIDs = new int[0];
        public GameObject[] Apparrel;
        public int[] ApparrelItemIDs;

        public void UpdateApparrel()
        {
            // For example, IDs {1, 3} with active {3} give [false, true].
            for (int i = 0; i < Apparrel.Length; i++) Apparrel[i].active = Array.IndexOf(CurrentlyActiveIDs, ApparrelItemIDs[i]) >= 0;
        }
    }
}
