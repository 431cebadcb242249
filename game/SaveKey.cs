/*
 * Holds the names of save-data keys; PopulationRating is the key for the popularity ratings.
 */
using UnityEngine;

public class SaveKey
{
    public static string PopulationRating = "PopulationRating";
}
