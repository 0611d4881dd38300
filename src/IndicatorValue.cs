/*
 * Carries the gauge numbers for the training indicator: current points, required points and level.
 */
using UnityEngine;
using UnityEngine.UI;

public struct IndicatorValue
{
    public int tp;
    public int requireTp;
    public int level;

    public IndicatorValue(int tp, int requireTp, int level)
    {
        this.tp = tp;
        this.requireTp = requireTp;
        this.level = level;
    }
}
