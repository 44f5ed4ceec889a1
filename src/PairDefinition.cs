/*
 * Asset holding the FamilyPair list that FamilyActivitiesGame draws its questions from. The list
 * is exposed through a getter-only property.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "FamilyActivities", menuName = "ScriptableObjects/FamilyActivities_c11_g2", order = 1)]
public class PairDefinition : ScriptableObject
{
    [SerializeField] private List<FamilyPair> _familyPairsDefinition;
    
    public List<FamilyPair> FamilyPairsDefinition
    {
        get
        {
            return _familyPairsDefinition;
        }
    }
}
