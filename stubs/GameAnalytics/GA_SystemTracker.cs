// Stands in for the GameAnalytics SDK's GA_SystemTracker component: named by TrackManager's RequireComponent only; it tracks nothing.
using UnityEngine;

public class GA_SystemTracker : MonoBehaviour
{
}
