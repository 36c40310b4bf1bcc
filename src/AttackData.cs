/*
 * Plain value struct holding per-attack flags, phase timings and a fame multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

struct AttackData
{
    public bool active;
    public bool rotated;
    public float prepareTime;
    public float actionTime;
    public float killTime;
    public float cooldownTime;
    public float fameMultiplier;
}
