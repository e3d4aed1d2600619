/*
 * Holds the suit sprites and rank labels for displaying a card hand.
 */
using UnityEngine;

public class ActionHand : MonoBehaviour
{
    public UISprite[] _suits;
    public UILabel[] _ranks;
}
