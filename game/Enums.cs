// The game's enums. Where the int value indexes a data list, the order is the list's order.

/// <summary>The deer's form; DeeeerManager.CurrentSTATE holds it.</summary>
public enum DSTATE { Normal, Ragdoll, Ride, Human, Photo, Dead }

/// <summary>City alert level, rising from E; indexes EnemySpawnList and the level sprites.</summary>
public enum DisasterLevel { E, D, C, B }

/// <summary>Enemy or civilian kind; indexes EnemyDataScriptable.EnemyList.</summary>
public enum EnemyType { Car_Panda, Rabbit }

/// <summary>Zone the deer stands in; Other (0) means no zone.</summary>
public enum ZoneType { Other, Othello, EnemyEditor }

/// <summary>Kind of city NPC, rated by PopularRatingManager.</summary>
public enum NPCType { Human, Animal }

/// <summary>Deer attack kind; indexes DeerAttackDataScriptable.AttackList.</summary>
public enum DAttackType { Normal }

/// <summary>Equipment the deer can pick up, one per DEquip_ script.</summary>
public enum DEquipType { AK47, DesertEagle, MiniGun, Remington, RocketPods, Rpg, ChainSaw }

/// <summary>Rideable vehicle or mount.</summary>
public enum VehicleType { Other, Dragon, Zebra, Robo }

/// <summary>Time of day, in day order from 0; NextState wraps after Night.</summary>
public enum TimeState { Morning, Noon, AfterNoon, AfterSchool, Night }

/// <summary>One settings-menu row each.</summary>
public enum SettingType { CameraSpeed, CameraInverse_X, CameraInverse_Y, Volume, Volume_BGM, Volume_SE, Language, Vibration, ResolutionIndex, FullScreen, CameraDistance }

/// <summary>Non-police timeline.</summary>
public enum PlayableType { Gun, Robo }

/// <summary>Kind of held object; Other is nothing special.</summary>
public enum GrabType { Other, Katana }

/// <summary>Effect id; indexes EffectDataScriptable.EffectList.</summary>
public enum EffectType { AntlersStuck, BlowOff_Car, Clap }

/// <summary>Step of an NPC's school-day routine, in day order.</summary>
public enum CharacterState { GoSchool, InClass, GoLunch, GoMyDesk, GoShopping, Sumo, Soccer }

/// <summary>Controller family; indexes ControllerTypeUGUI's three objects. KEYBOARD (0) is the start.</summary>
public enum CTRLType { KEYBOARD, XBOX, PS4 }

/// <summary>Gun kind; indexes EffectDataScriptable.EffectGunList.</summary>
public enum GunType { AK47, DesertEagle, MiniGun, Remington, RocketPods, Rpg }

/// <summary>What a civilian's agent does.</summary>
public enum AgentMode { Patrol, Follow, Dialogue_Greet, Dialogue_Dance }
