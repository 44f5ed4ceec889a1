/*
 * Holds one question's data: the two members, each member's matching image and each member's voice
 * clip.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class FamilyPair
{
    public Sprite FirstPerson;
    public Sprite SecondPerson;
    public Sprite FirstPersonImage;
    public Sprite SecondPersonImage;
    public AudioClip FirsPersonClip;
    public AudioClip SecondPersonClip;
}
