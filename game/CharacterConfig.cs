/*
 * Holds an inspector-set list of characters, each pairing a prefab with its chair and home
 * transforms.
 */
using UnityEngine;

public class CharacterConfig : UpdateFromEx {
    [System.Serializable]
    public class Character {
        public GameObject prefab;
        public Transform chair;
        public Transform home;
    }

    public Character[] characters;

}
