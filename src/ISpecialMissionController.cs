/*
 * Contract exposing an OnInitialized event and a CompleteSpecialLevel call returning a bool.
 */
using System;
public interface ISpecialMissionController {

    event Action OnInitialized;

    bool CompleteSpecialLevel();
}
