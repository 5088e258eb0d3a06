/*
 * Balloon contract: initialise with a sprite map and chance array, then run inflate, pop,
 * new-balloon and bank steps as coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using GameCommon;
using UnityEngine;
using UnityEngine.UI;

public interface IBalloonBurstBalloon
{
    void Initalise(Dictionary<int, int> sprites, int[] chances);
    IEnumerator Inflate();
    IEnumerator Pop();
    IEnumerator NewBalloon(int balloonType);
    IEnumerator Bank();
}
