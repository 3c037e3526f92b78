/*
 * Builds a gallery window with three tabs: units, actions (skills) and enemies. At start it
 * instantiates a scrollable row of thumbnails for each tab and a hidden full-size portrait for
 * every item, and afterwards it only changes which of these prebuilt objects are visible. The code
 * shows an element by moving it to layer 25 and hides it by moving it back to layer 1, rather than
 * creating or destroying it. CatSwitch activates a tab, resets dragging and the progress bars, and
 * selects a default item. itemSelect swaps the portrait and calls SetItemText, which fills the
 * text fields from the static tables and the unlock data and wires the unlock button. Unlock and
 * ToggleSpecial later refresh the item that the last itemSelect recorded in currentKind and
 * currentType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Kept to a single instance through the static instance field. Thumbnails, portraits and the
/// unlocked counters are only built or incremented while the rows are created.
/// </summary>
public class GalleryManager: MonoBehaviour{

	public Camera galleryCamera;
	public Transform window;
	public ButtonController galleryButton;
	/// <summary>
	/// One tab per category. Each tab's objectKind picks the list it shows, and its
	/// scContainerTransform receives that list's thumbnails. ToggleWindow always opens on index 0.
	/// </summary>
	public ButtonController[] tabControllers;
	/// <summary>
	/// Instantiated once per thumbnail. It must carry a ButtonController whose thisMesh, thisMesh2
	/// and thisCollider CreateSliderButton sizes and positions.
	/// </summary>
	public Transform sliderItemPrefab;
	public TextMesh title; 
	public TextMesh byline; 
	public TextMesh toughness; 
	public TextMesh toughnessValue; 
	public TextMesh damage; 
	public TextMesh damageValue; 
	public TextMesh text; 
	public ButtonController specialButton;
	public ButtonController unlockButton;
	Transform lockIcon;
	/// <summary>
	/// Kind and type from the last itemSelect call. Unlock reads them to know which item to
	/// refresh.
	/// </summary>
	int currentKind;
	int currentType;
	/// <summary>
	/// Parent of every full-size portrait. All portraits sit at this spot, and only the selected
	/// one is moved to layer 25.
	/// </summary>
	public Transform portraitContainer;
	public TextMesh ProgressText;
	public TextMesh ProgressAmountText;
	public Transform sliderTop;
	public Transform sliderBG;

	public TextMesh epicProgressText;
	public TextMesh epicProgressAmountText;
	public Transform epicSliderTop;
	public Transform epicSliderBG;

	public TextMesh specialTitle;
	public TextMesh specialText;
	public Transform portraitLock;
	public Transform portraitEmptyStar;
	public Transform portraitStar1;
	public Transform portraitStar2;
	public Transform portraitStar3;

	/// <summary>
	/// Scratch fields reused by each CreateSliderButton call. When the call returns, sliderButton
	/// still refers to the button it just made, and CreateCategories relies on that to tag the
	/// final thumbnail of a row.
	/// </summary>
	Transform sliderItem;
	ButtonController sliderButton;
	Transform shadow;
	Transform mesh;
	Transform skeleton;
	Transform sliderIcon;
	Animation sliderIconAnim;
	Transform itemPortrait;
	Animation itemAnim;
	Transform tempPortrait;
	Transform portraitMesh;
	Transform portraitSpecialMesh;
	/// <summary>
	/// Per-item layout values. CreateSliderButton resets them, overrides them per type, then reads
	/// them to place the thumbnail and the portrait.
	/// </summary>
	float shadowYpos;
	float shadowYscale;
	float portraitOffsetX;
	float portraitOffsetY;
	float portraitScale;
	float thumbOffsetX;
	/// <summary>
	/// Counts of thumbnails marked unlocked, incremented as the rows are built. Because they are
	/// floats, the divisions in SetProgressBar give fractions instead of integer quotients.
	/// </summary>
	float unitUnlocked;
	float actionUnlocked;
	float enemyUnlocked;
	
	float progressAmount;
	bool unlocked;
	
	/// <summary>
	/// Sum of epic levels bought across all units. GetEpicLevels recomputes it each time the window
	/// opens.
	/// </summary>
	float epicUnlocked;
	float epicProgressAmount;
	
	/// <summary>
	/// Body text positions per category. The unit and action positions are equal, and the enemy one
	/// sits lower; the enemy tab is also the only one that shows the damage line.
	/// </summary>
	Vector3 defaultTextPos = new Vector2(-1.15f, 0.14f);
	Vector2 actionTextPos = new Vector2(-1.15f, 0.14f);
	Vector2 enemyTextPos = new Vector2(-1.15f, -0.34f);
	
	/// <summary>
	/// x positions for the value text next to the toughness label. CatSwitch and SetItemText pick
	/// one per label, and y stays 0.
	/// </summary>
	Vector2 toughnessValuePos = new Vector2(1.77f, 0);
	Vector2 effectValuePos = new Vector2(1.15f, 0);
	Vector2 typeValuePos = new Vector2(0.83f, 0);
	Vector2 roleValuePos = new Vector2(1.64f, 0);
	
	/// <summary>
	/// Two spots for the unlock button: one for the plain unlock of a level-0 item, and one under
	/// the special text when an epic level is offered.
	/// </summary>
	Vector3 unlockLevelPos = new Vector3(-5.8f, 1.26f, -8f);
	Vector3 unlockSpecialPos = new Vector3(-0.2f, -1.34f, 0f);

	/// <summary>
	/// Thumbnail width and icon scale for each position in DataManager.unitOrder, then for each
	/// position in actionOrder. The widths set both the centre spacing and the collider width, so
	/// each array must be at least as long as the list it pairs with.
	/// </summary>
	float[] unitThumbWidth = new float[]{ 2.6f, 2.6f, 3.3f, 3.7f, 3.3f, 3.8f, 2.5f, 3.4f, 3.1f, 3.5f, 4.2f};
	float[] unitScale = new float[]{ 1, 1, 0.9f, 0.9f, 0.85f, 0.9f, 0.9f, 0.95f, 0.95f, 0.9f, 0.8f};
	float[] actionThumbWidth = new float[]{ 2.6f, 3, 2.4f, 3.3f, 2.7f, 2.4f, 2.7f, 2.6f};
	float[] actionScale = new float[]{ 1.4f, 1f, 1.15f, 0.95f, 1.3f, 1.1f, 1f, 1.15f};
	/// <summary>
	/// Width and scale for each position in DataManager.enemyList, not for each placed enemy. A
	/// skipped enemy's entries are simply unused.
	/// </summary>
	float[] enemyThumbWidth = new float[]{ 2.6f, 2.5f, 2.65f, 2.5f, 2.6f, 2.5f, 2.8f, 2.5f, 2.5f, 2.5f, 2.5f, 3.4f, 2.8f, 2.6f, 5.4f, 7f};
	float[] enemyScale = new float[]{ 0.9f, 0.9f, 0.9f, 0.9f, 0.9f, 0.9f, 0.9f, 0.9f, 0.9f, 0.9f, 0.9f, 0.85f, 0.9f, 0.9f, 0.67f, 0.6f};
	
	/// <summary>
	/// Lookups keyed by object type. sliderButtons and portraits are filled with Add, which throws
	/// on a repeated key, so a type can only be built once across all tabs. portraitsNormal and
	/// portraitsSpecial only get unit entries, and only when the portrait has the matching child
	/// mesh.
	/// </summary>
	Dictionary< int, ButtonController> sliderButtons = new Dictionary < int, ButtonController> ();
	Dictionary< int, Transform> portraits = new Dictionary < int, Transform> ();
	Dictionary< int, Animation> portraitsAnim = new Dictionary < int, Animation> ();
	Dictionary< int, Transform> portraitsNormal = new Dictionary < int, Transform> ();
	Dictionary< int, Transform> portraitsSpecial = new Dictionary < int, Transform> ();
	
	/// <summary>
	/// Descriptive text per unit, in the order of DataManager.unitOrder, read with the keys byline,
	/// type and text. SetItemText indexes it by position in unitOrder, not by position in unitList.
	/// </summary>
	internal static Dictionary<string,string>[] unitText = new Dictionary<string, string>[]{ 
		#region Ape
		new Dictionary<string, string>(){ 
			{ "byline", "The sole leader of the animal resistance!" },
			{ "type", "that's up to you!" },
			{ "text", "This mad and brave monkey has taken it upon himself to liberate the forest from all foul smelling tree-cutters! With the help of his fellow friends he might stand a chance!" }
		},
		#endregion
		#region Monkey
		new Dictionary<string, string>(){ 
			{ "byline", "Can pickup and use your skill weapons." }, 
			{ "type", "hybrid (control, damage)" }, 
			{ "text", "I will help you in your fight against those foul lumberjacks. If you ever find any extra coconuts or perhaps some bamboo sticks, hand them over to me. Eee-Ee-Aa-Aa!" } 
		},
		#endregion
		#region Panda
		new Dictionary<string, string>(){ 
			{ "byline", "Loves to smash, smash and smash!" }, 
			{ "type", "tank (absorb damage)" }, 
			{ "text", "What? You need help smashing things? Good! Smashing and getting smashed is my specialty! Ooo-Aww-Ooo-Aww! Smash-Smash-Ooo-Aww-Ooo! Aww! Who's your smasher! I am! Ooo-Aww-Ooo-Aww!" } 
		},
		#endregion
		#region Snake
		new Dictionary<string, string>(){ 
			{ "byline", "Walk and attacks from the opposite direction." }, 
			{ "type", "control" }, 
			{ "text", "What happened to my dinner!? Grrrowl! I was just about to eat those tasty things that walk on two legs. Hisss! Now I have to follow you around so I'll get a chance to find out how they taste. Hisss-Grroowl!" } 
		},
		#endregion
		#region Stag
		new Dictionary<string, string>(){ 
			{ "byline", "Have the power to heal other animals." }, 
			{ "type", "support (heal)" }, 
			{ "text", "The forest spirits told me of your arrival. Mou! I sense a great strength in you. I will call upon the spirits to aid us in our struggle. Eerer-Mou! We will have to travel far to complete our quest! Eerer-Mou-Eerer!" } 
		},
		#endregion
		#region Lion
		new Dictionary<string, string>(){ 
			{ "byline", "Roar boost animals attack & movement speed.)" }, 
			{ "type", "support (buff)" }, 
			{ "text", "I can see that you have gathered a sorry bunch of animals. Grrr-Purr! But don't fear cause the king is here! With me around all of your animals will move and fight like there is no tomorrow! Grrr-Purr-Rooaar!" } 
		},
		#endregion
		#region Cobra
		new Dictionary<string, string>(){ 
			{ "byline", "Spits vicious poison!" }, 
			{ "type", "ranged damage" }, 
			{ "text", "They are everywhere I tell you! Tssss! I can feel their heavy steps on the ground both day and night. Hisssss! I will spit in their faces! I will make them sick! Tssss-Hisss!" } 
		},
		#endregion
		#region Puma
		new Dictionary<string, string>(){ 
			{ "byline", "Runs fast and eager to use it's claws!" }, 
			{ "type", "melee damage." }, 
			{ "text", "Finally I am free and able to run again! Meeooow! Yes! Yes! I will lend you my sharp claws and fast legs! That I will do! No one can out run me! Meeoow-Groowl-Purrr! Let's go!" } 
		},
		#endregion
		#region Beaver
		new Dictionary<string, string>(){ 
			{ "byline", "Ehm... Strictly defensive." }, 
			{ "type", "tank (block path)" }, 
			{ "text", "They cut down my precious bamboo! Eeennn! All I want is to eat and sleep in peace. I will block their path with my big fat belly. That will surely slow them down. Eeennn-Mwah-Eenn!" } 
		},
		#endregion
		#region Kangaroo
		new Dictionary<string, string>(){ 
			{ "byline", "Lethal feet's with Knockback chance." }, 
			{ "type", "control" }, 
			{ "text", "Finally I can jump around again! Aiin-Grunt! I will show those foul lumberjacks what my big feet's can do! I will kick away anything blocking our way! Grunt! Kick! kick! Let's go! Aiin-Grunt-Oiin!" } 
		},
		#endregion
		#region Rhino
		new Dictionary<string, string>(){ 
			{ "byline", "The animal kingdoms answer to a battle tank!" }, 
			{ "type", "tank & damage" }, 
			{ "text", "Scanning for a target. Grunt! Target Acquired. Activating attack protocols. Abort! Abort! Target is none hostile! Grunt! Activating stand-by mode. Awaiting orders. Gnnn-Grunt-Oiir!" } 
		}
		#endregion
	};
	/// <summary>
	/// Special text per unit, in the same order as unitText. epic1 to epic3 describe each epic
	/// level. SetItemText shows epic(n+1) for a unit at level n, and epic3 once the unit is at the
	/// maximum.
	/// </summary>
	internal static Dictionary<string,string>[] unitSpecialText = new Dictionary<string, string>[]{ 
		#region Ape
		new Dictionary<string, string>(){ 
			{ "title", "Lumberwhack Cap"},
			{ "byline", "JOFA"},
			{ "effect", string.Empty},
     		{ "text", string.Empty},
			{ "epic1", string.Empty},
			{ "epic2", string.Empty},
			{ "epic3", string.Empty}
		},
		#endregion
		#region Monkey
		new Dictionary<string, string>(){ 
			{ "title", "Toughen Up"}, 
			{ "byline", "Make the ape almost tough!"}, 
			{ "effect", "Swift melee & ranged attack speed."}, 
			{ "text", "A piercing and a tougher hairstyle will make the Ape almost tough!"}, 
			{ "epic1", "20% faster attack speed."},
			{ "epic2", "40% faster attack speed."},
			{ "epic3", "60% faster attack speed."}
		},
		#endregion
		#region Panda
		new Dictionary<string, string>(){ 
			{ "title", "Wild Champion"}, 
			{ "byline", "Keep your enemies at bay!"}, 
			{ "effect", "knockback chance on attacks."}, 
			{ "text", "Get better control of the battlefield by turning the Smashback into a Boxingback Gorilla!"}, 
			{ "epic1", "30% knockback chance."},
			{ "epic2", "40% knockback chance."},
			{ "epic3", "50% knockback chance."}
		},
		#endregion
		#region Snake
		new Dictionary<string, string>(){ 
			{ "title", "Sharpen Teeth"}, 
			{ "byline", "Slow down enemies from behind!"}, 
			{ "effect", "cripple enemies on attacks."}, 
			{ "text", "Inflict more damage to your enemies by slowing down their movement speed by 50%!"}, 
			{ "epic1", "3 seconds duration."},
			{ "epic2", "4.5 seconds duration."},
			{ "epic3", "Epic Lv 3: 6 seconds duration."}
		},
		#endregion
		#region Stag
		new Dictionary<string, string>(){ 
			{ "title", "Improved Heal"}, 
			{ "byline", "Keep your animals alive!"}, 
			{ "effect", "cure bleed & faster heal."}, 
			{ "text", "Mystic glowing antlers will unlock The Stags true inner power!"}, 
			{ "epic1", "20% cure bleed chance\n20% faster heal."},
			{ "epic2", "40% cure bleed chance\n30% faster heal."},
			{ "epic3", "60% cure bleed chance\n40% faster heal."}
		},
		#endregion
		#region Lion
		new Dictionary<string, string>(){ 
			{ "title", "Mega Roar"}, 
			{ "byline", "Boost animals to their true potential!"}, 
			{ "effect", "deflect stun & knockback."}, 
			{ "text", "All animals close enough to hear the Lions roar will be protected!"}, 
			{ "epic1", "20% deflect knockback\nand stun chance."},
			{ "epic2", "40% deflect knockback\nand stun chance"},
			{ "epic3", "60% deflect knockback\nand stun chance."}
		},
		#endregion
		#region Cobra
		new Dictionary<string, string>(){ 
			{ "title", "Infection"}, 
			{ "byline", "Make those lumberjacks really sick!"}, 
			{ "effect", "adds infection effect to poison."}, 
			{ "text", "Enemies affected by the Cobras poison will attack remarkable slower!"}, 
			{ "epic1", "enemies attack 50% slower."},
			{ "epic2", "enemies attack 100% slower."},
			{ "epic3", "enemies attack 150% slower."}
		},
		#endregion
		#region Puma
		new Dictionary<string, string>(){ 
			{ "title", "Shape Shift"}, 
			{ "byline", "Transform into a vicious puma!"}, 
			{ "effect", "bleed damage & faster movement."}, 
			{ "text", "Intercept the lumberjacks much quicker and make them bleed!"}, 
			{ "epic1", "50% bleed chance\n20% faster movement."},
			{ "epic2", "80% bleed chance\n30% faster movement"},
			{ "epic3", "100% bleed chance\n40% faster movement."}
		},
		#endregion
		#region Beaver
		new Dictionary<string, string>(){ 
			{ "title", "Protection"}, 
			{ "byline", "A helmet can make a big difference!"}, 
			{ "effect", "deflect bleed & health bonus."}, 
			{ "text", "Block the enemies path by turning the Panda into the ultimate punch bag!"}, 
			{ "epic1", "50% deflect bleed chance\n20% more health."},
			{ "epic2", "80% deflect bleed chance\n40% more health."},
			{ "epic3", "Epic Lv 3: 100% deflect bleed chance\n60% more health."}
		},
		#endregion
		#region Kangaroo
		new Dictionary<string, string>(){ 
			{ "title", "Stunning Boots"}, 
			{ "byline", "Even more lethal feets!"}, 
			{ "effect", "stun added to knockback attacks."}, 
			{ "text", "A pair of boots will make the Kickaroos feets even more leathal!"}, 
			{ "epic1", "2 seconds stun."},
			{ "epic2", "4 seconds stun."},
			{ "epic3", "6 seconds stun."}
		},
		#endregion
		#region Rhino
		new Dictionary<string, string>(){ 
			{ "title", "Enraged 3001"}, 
			{ "byline", "Let him tear them appart!"}, 
			{ "effect", "damage & attack speed bonus."}, 
			{ "text", "The Rhino will enrage when he is below 60% health and inflict serious damage to it's enemies!"}, 
			{ "epic1", "50% more damage\nand faster attack speed."},
			{ "epic2", "100% more damage\nand faster attack speed."},
			{ "epic3", "150% more damage\nand faster attack speed."}
		}
		#endregion
	};
	/// <summary>
	/// Skill text in the order of DataManager.actionOrder, read with the keys byline, type and
	/// text.
	/// </summary>
	internal static Dictionary<string,string>[] actionText = new Dictionary<string, string>[]{ 
		#region Coconut
		new Dictionary<string, string>(){ 
			{ "byline", "Makes those coconuts flying fast and hard!" }, 
			{ "type", "ranged attack and damage boost." }, 
			{ "text", "This will be a great skill to use when the lumberjacks are coming! Throw your coconuts with an increased speed and damage boost. A secret art that is passed down through monkey generations." }
		},
		#endregion
		#region Coconut
		new Dictionary<string, string>(){ 
			{ "byline", "An apes favorite ranged weapon." }, 
			{ "type", "weapon stash pickup, ranged attack." }, 
			{ "text", "Great! You found some more coconuts. Oo-Aa! Our Almost-Bright Ape's can pickup and use these. Drop the coconuts anywhere in front of them. Just make sure to have someone defending them first. Oo-Aa-Aa!" }
		},
		#endregion
		#region Beehive
		new Dictionary<string, string>(){ 
			{ "byline", "Angry bees will sting all nearby enemies." }, 
			{ "type", "ranged area of effect." }, 
			{ "text", "Be careful! These bees can easily get agitated. Aa-Oo! I will talk to their queen and make sure they do not sting us by mistake. She told me we can throw her hive close to our enemies and her soldiers will sting them all. Oo-Aa-Aa!" }
		},
		#endregion
		#region Bamboo
		new Dictionary<string, string>(){ 
			{ "byline", "A perfect melee weapon for an ape." }, 
			{ "type", "weapon stash pickup, knockback effect." }, 
			{ "text", "Poor bamboo, it has been cut down. Aa-Oo! Fortunately our Almost-Bright Ape's can pickup and use these. Drop the bamboo sticks anywhere in front of them. It will make their attacks more powerful. " }
		},
		#endregion
		#region Banana
		new Dictionary<string, string>(){ 
			{ "byline", "Collect all tasty bananas instantly." }, 
			{ "type", "food collect boost." }, 
			{ "text", "This is some kind of magnet that the humans use. We can modify it to attract bananas instead of metals. Oo-Aa-Aa! Some food will get lost in the process. Upgrade to increase the food amount collected." }
		},
		#endregion
		#region Rage
		new Dictionary<string, string>(){ 
			{ "byline", "Transform to the real king of the jungle!" }, 
			{ "type", "melee knockback, damage & health boost." }, 
			{ "text", "I have seen those foul lumberjacks drinking this. Oo-Aa! I tried it before and had some strange allergic reaction! Perhaps it will come handy now. I remember feeling strong and not caring much for pain after drinking it." }
		},
		#endregion
		#region Beaver
		new Dictionary<string, string>(){
			{ "byline", "Let the lumberjacks taste their own medicine." }, 
			{ "type", "sacrifice tree, area of effect." }, 
			{ "text", "What a cute beaver! I will make sure he doesn't eat up our trees by mistake. If we time it right, we can let him chew on a tree so it falls on top of the lumberjacks! (Will not reduce leaf reward)." }
		},
		#endregion
		#region Fish
		new Dictionary<string, string>(){ 
			{ "byline", "Attracts a giant and hungry albatross." }, 
			{ "type", "ranged, instant enemy remove." }, 
			{ "text", "Poor little fishes! Aa-Oo! Even though they are dead they can still help us. There are huge sea birds around this area that love to eat fish. If we throw the fish close to some lumberjacks perhaps the bird will eat them as well." }
		}
		#endregion
	};
	/// <summary>
	/// Enemy text in the order of DataManager.enemyList. Unlike the other tables, it also supplies
	/// the title and the toughness and damage strings, because enemies have no upgrade data to take
	/// them from.
	/// </summary>
	internal static Dictionary<string,string>[] enemyText = new Dictionary<string, string>[]{ 
		#region CutterJack
		new Dictionary<string, string>(){ 
			{ "title", "Cutter Jack" }, 
			{ "toughness", "low" }, 
			{ "damage", "low" }, 
			{ "byline", "Regular moustache-loving tree cutter." }, 
			{ "text", "This lumberjack loves cutting, it's been his dream job ever since childhood. Trees, furniture or little cute rabbits, it doesn't matter, if it stands in his way it will get cut!" }
		},
		#endregion
		#region KnockerJack
		new Dictionary<string, string>(){ 
			{ "title", "Knock Chopper" }, 
			{ "toughness", "medium" }, 
			{ "damage", "low, knockback" }, 
			{ "byline", "Values his cutting obsessed head." }, 
			{ "text", "Has the same extreme cutting obsession as the regular Cutter Jack. But has also learned to knock animals away and to wear a helmet for protection." }
		},
		#endregion
		#region HuntJack
		new Dictionary<string, string>(){ 
			{ "title", "Sharpshooter" }, 
			{ "toughness", "low" }, 
			{ "damage", "ranged low, knockback & stun" }, 
			{ "byline", "Animal in sight! Shoot!" }, 
			{ "text", "Likes to do the job from a distance. Any animal he spot will surely get a bullet flying its way!" }
		},
		#endregion
		#region MedicJack
		new Dictionary<string, string>(){ 
			{ "title", "Bushwhack Medic" }, 
			{ "toughness", "very low" }, 
			{ "damage", "very low, heals others" }, 
			{ "byline", "Has the expertise to heal nearby lumberjacks."}, 
			{ "text", "Graduated from the finest medical school, but ended up in the bush, what a sad story...or perhaps not."}
		},
		#endregion
		#region SawerJack
		new Dictionary<string, string>(){ 
			{ "title", "Sawer Jack" }, 
			{ "toughness", "low" }, 
			{ "damage", "low, bleed effect chance" }, 
			{ "byline", "Some like axes, some like saws." }, 
			{ "text", "The Sawer loves the feeling of sawing everything into small pieces. Fancy Mahogany, cheap wood or even flesh, he's not picky. As long as it makes that wonderful sawing sound!" }
		},
		#endregion
		#region KnockSawer
		new Dictionary<string, string>(){ 
			{ "title", "Jacked Sawer" }, 
			{ "toughness", "medium" }, 
			{ "damage", "low, bleed effect chance" }, 
			{ "byline", "Both a saw and a helmet, what a match!" }, 
			{ "text", "This lumberjack wanted to look as fashionable as his Knock Chopper colleague and choose to wear a helmet. He is secretly striving for a career in the lumberjack fashion industry." }
		},
		#endregion
		#region BigSawer
		new Dictionary<string, string>(){ 
			{ "title", "Chainsaw Cutthroat" }, 
			{ "toughness", "medium" }, 
			{ "damage", "medium, bleed effect" }, 
			{ "byline", "His lethal chainsaw is his best friend." }, 
			{ "text", "This lumberjacks most precious possession is his dear chainsaw. He brings it with him everywhere, even keeps it by his side while sleeping." }
		},
		#endregion
		#region RunnerJack
		new Dictionary<string, string>(){ 
			{ "title", "Jogger Jack" },
			{ "toughness", "very low" },
			{ "damage", "very low, fast attack speed" },
			{ "byline", "Fast and eager to cut down anything in his path." }, 
			{ "text", "If this lumberjacks eagerness is a result of extreme cutting obsession gone to far, or if he is simply trying to save time by exercising at the same time is unclear." }
		},
		#endregion
		#region BombJack
		new Dictionary<string, string>(){ 
			{ "title", "Explosive Jack" }, 
			{ "toughness", "low" }, 
			{ "damage", "medium, ranged area of effect" }, 
			{ "byline", "Throws noisy lethal explosives." }, 
			{ "text", "When this lumberjack is not blowing random things up, he is blowing random animals up! Bom! Boom! Bom!" }
		},
		#endregion
		#region ForemanJack
		new Dictionary<string, string>(){ 
			{ "title", "Fierce Foreman" }, 
			{ "toughness", "very low" }, 
			{ "damage", "very low, boost others" }, 
			{ "byline", "His leadership provides a boost to nearby lumberjacks." }, 
			{ "text", "Planning how to best demolish the forest is this guys job. As well shouting at other lumberjacks while they do all the hard work!" }
		},
		#endregion
		#region CommandoJack
		new Dictionary<string, string>(){ 
			{ "title", "Commando Jack" }, 
			{ "toughness", "low" }, 
			{ "damage", "medium" }, 
			{ "byline", "Appears from anywhere in the sky." }, 
			{ "text", "It's a bird ...it's a plane …it's a bearded commando trained lumberjack waving an axe! As an old war veteran this guy has the skills to take care of any animal coming his way." }
		},
		#endregion
		#region ChopperJack
		new Dictionary<string, string>(){ 
			{ "title", "Giant Chopper" }, 
			{ "toughness", "high" }, 
			{ "damage", "high, knockback & stun chance" }, 
			{ "byline", "His heavy axes causes stun damage." }, 
			{ "text", "Does size really matter? This giant guy takes no chances, he always brings his two huge axes to any battle!" }
		},
		#endregion
		#region GunJack
		new Dictionary<string, string>(){ 
			{ "title", "Gunslinger" }, 
			{ "toughness", "low" }, 
			{ "damage", "ranged medium, knockback & stun" }, 
			{ "byline", "Pow! Pow! You better watch out!" }, 
			{ "text", "The fastest gun drawer in the bush. He spends his free time prapracticing ctising target shooting on small inocent rabits, dogs, cats, flowers...yea, you get the idea." }
		},
		#endregion
		#region NinjaJack
		new Dictionary<string, string>(){ 
			{ "title", "Shadow Sawer" }, 
			{ "toughness", "low" }, 
			{ "damage", "medium, snare poison" }, 
			{ "byline", "Appears anywhere from out the shadows." }, 
			{ "text", "During a study exchange trip to Asia this lumberjack picked up the mystic arts of the Ninja. He was supposed to study ecology, but after the recent animal uprising nobody had any objections." }
		},
		#endregion
		#region BigTruck
		new Dictionary<string, string>(){ 
			{ "title", "Big Rig Blade" }, 
			{ "toughness", "very high, knockback immune" }, 
			{ "damage", "very high, bleed effect" }, 
			{ "byline", "Sharp saw blade and hard to destroy." }, 
			{ "text", "This terrible machine will swing it's sharp saw blade at anything it can reach. You better try to beat through that tough metal fast!" }
		},
		#endregion
		#region TruckJack
		new Dictionary<string, string>(){ 
			{ "title", "Logging Wrecker" }, 
			{ "toughness", "extremely high, knockback immune" }, 
			{ "damage", "extremely high, knockback & stun chance" }, 
			{ "byline", "Wrecks anything that stands in it's way." }, 
			{ "text", "Watch out! This huge truck will try to charge it's way over anything! Including any cute animals standing in its way!" }
		}
		#endregion
	};
	
	/// <summary>
	/// Set by the first GalleryManager to wake. Any later instance destroys its own GameObject in
	/// OwnAwake.
	/// </summary>
	internal static GalleryManager instance;

	public void Awake(){
		OwnAwake();
	}

	void OwnAwake(){
		if (instance == null){ 
			instance = this;
		}else{ 
			Destroy(gameObject);
		}
	}

	public void Start(){
		OwnStart();
	}
	
	/// <summary>
	/// Colours the fixed labels once, then builds every tab's thumbnails and portraits. Every
	/// inspector reference used here must already be assigned.
	/// </summary>
	void OwnStart(){	
		byline.GetComponent<Renderer>().material.color = GuiManager.colorBrown;
		toughness.GetComponent<Renderer>().material.color = GuiManager.colorBrown;
		damage.GetComponent<Renderer>().material.color = GuiManager.colorBrown;	
		toughnessValue.GetComponent<Renderer>().material.color = GuiManager.colorEnemy;	
		damageValue.GetComponent<Renderer>().material.color = GuiManager.colorEnemy;	
		text.GetComponent<Renderer>().material.color = GuiManager.colorBrown;
		ProgressText.GetComponent<Renderer>().material.color = GuiManager.colorBrown;
		ProgressAmountText.GetComponent<Renderer>().material.color = GuiManager.colorWhite;
		epicProgressText.GetComponent<Renderer>().material.color = GuiManager.colorBrown;
		epicProgressAmountText.GetComponent<Renderer>().material.color = GuiManager.colorWhite;
		specialButton.textMesh.GetComponent<Renderer>().material.color = GuiManager.colorEpic;
		specialTitle.GetComponent<Renderer>().material.color = GuiManager.colorEpic;	
		specialText.GetComponent<Renderer>().material.color = GuiManager.colorBrown;	

		// CreateCategories is private and called only from here, so the rows, portraits and
		// unlocked counters are built once per instance.
		CreateCategories();
	}
	
	/// <summary>
	/// Opens the gallery when GuiManager reports it closed, and closes it otherwise. The fade flags
	/// are passed through to GuiManager's window coroutine.
	/// </summary>
	internal void ToggleWindow(bool fadeOut = true, bool fadeIn = true){
		if (!GuiManager.instance.galleryWindowOpen){
			// The current back-button action is saved before the gallery button's release action
			// replaces it.
			GuiManager.instance.SaveBackButtonProcedure();
			GuiManager.instance.backButtonProcedure = galleryButton.onReleaseProcedure;
			GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleWindow(window, fadeOut, fadeIn, galleryCamera));
			// Epic levels are recounted before CatSwitch, because SetProgressBar, reached through
			// CatSwitch, reads epicUnlocked when the unit tab is chosen.
			GetEpicLevels();
			CatSwitch(tabControllers[0]);
			GuiManager.instance.galleryWindowOpen = true;
			// The drag coroutine is started by name so the close branch can stop it with
			// StopCoroutine using the same name.
			GuiManager.instance.StartCoroutine("DragS");
			TrackManager.Track(trackEventNames.pageEnter, (int)trackPages.gallery);
		}else{
			GuiManager.instance.StopCoroutine("DragS");
			// Clears GuiManager's drag target once dragging has stopped, so no object stays
			// attached to the drag after closing.
			GuiManager.instance.dragTransform = null;
			GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleWindow(window, fadeOut, fadeIn, galleryCamera));
			GuiManager.instance.galleryWindowOpen = false;
			TrackManager.Track(trackEventNames.pageExit, (int)trackPages.gallery);
		}
	}
	
	/// <summary>
	/// Adds up the amount entry of each unit's unlock data. Units missing from unlockList, or with
	/// no data at their index, add nothing. Example: three units at levels 1, 2 and 0 give
	/// epicUnlocked = 3.
	/// </summary>
	void GetEpicLevels(){
		epicUnlocked = 0.0f;
		for (int i = 0; i < DataManager.unitList.Length; i++){
			int j = GameManager.IndexOfInt(DataManager.unlockList, DataManager.unitList[i]);
			if (j >= 0 && DataManager.unlockDataList.Length > j && DataManager.unlockDataList[j] != null){
				epicUnlocked += DataManager.unlockDataList[j]["amount"];
			}
		}
	}
	
	/// <summary>
	/// Lays out one row per tab. A thumbnail's x is its centre distance from the first one: the
	/// previous x, plus half the previous width, plus half the current width. With unit widths 2.6,
	/// 2.6 and 3.3, the centres land at 0, 2.6 and 5.55.
	/// </summary>
	void CreateCategories(){
		float xPos = 0;
		foreach (ButtonController tab in tabControllers){
			switch(tab.objectKind){
				case objectKinds.unit:
					xPos = 0;
					tab.textMesh.GetComponent<Renderer>().material.color = GuiManager.colorUnit;
					for (int k = 0; k < DataManager.unitOrder.Length; k++){
						if (k > 0){
							xPos += unitThumbWidth[k-1] * 0.5f + unitThumbWidth[k] * 0.5f;
						}
						CreateSliderButton(DataManager.unitOrder[k], k, xPos, tab);
						// sliderButton is the button just created, so on the final item this tags
						// the row's last thumbnail by moving its thisMesh to layer 1.
						if (k == DataManager.unitOrder.Length - 1 && sliderButton.thisMesh != null){
							sliderButton.thisMesh.gameObject.layer = 1;
						}
					}
					break;
				case objectKinds.action:
					xPos = 0;
					tab.textMesh.GetComponent<Renderer>().material.color = GuiManager.colorAction;
					for (int k = 0; k < DataManager.actionOrder.Length; k++){
						if (k > 0){
							xPos += actionThumbWidth[k-1] * 0.5f + actionThumbWidth[k] * 0.5f;
						}
						CreateSliderButton(DataManager.actionOrder[k], k, xPos, tab);
						if (k == DataManager.actionOrder.Length - 1 && sliderButton.thisMesh != null){
							sliderButton.thisMesh.gameObject.layer = 1;
						}
					}
					break;
				case objectKinds.enemy:
					xPos = 0;
					// Position in enemyList of the previously placed thumbnail, so the spacing
					// uses the width of the neighbour actually shown. Example: with enemies 0 and
					// 3 placed, enemy 3 sits at 2.6 × 0.5 + 2.5 × 0.5 = 2.55.
					int lastPlaced = 0;
					tab.textMesh.GetComponent<Renderer>().material.color = GuiManager.colorEnemy;
					for (int k = 0; k < DataManager.enemyList.Length; k++){
						// Only defeated enemies get a thumbnail, plus index 0, which is always
						// listed. enemyDefeated may be shorter than enemyList, so out-of-range
						// indices count as not defeated. Each is spaced from the last one placed.
						if (k == 0 || (DataManager.enemyDefeated.Length > k && DataManager.enemyDefeated[k] == 1)){
							if (k > 0){
								xPos += enemyThumbWidth[lastPlaced] * 0.5f + enemyThumbWidth[k] * 0.5f;
							}	
							lastPlaced = k;
							CreateSliderButton(DataManager.enemyList[k], k, xPos, tab);		
							// The tag applies only when the last enemy in enemyList was itself
							// placed; otherwise no thumbnail in this row gets it.
							if (k == DataManager.enemyList.Length - 1 && sliderButton.thisMesh != null){
								sliderButton.thisMesh.gameObject.layer = 1;
							}	
						}
					}
					break;
				}	
		}
	}
	
	/// <summary>
	/// Builds one thumbnail button at xPos in the tab's container. When PrefabManager has a prefab
	/// for the type, it copies the prefab's mesh into the thumbnail and clones that thumbnail as
	/// the item's hidden portrait. type is the object type, and index is the position in the tab's
	/// list, which selects the width and scale.
	/// </summary>
	void CreateSliderButton(int type, int index, float xPos, ButtonController tab){
		float scale = 1;
		float thumbWidth = 0;
		
		// The shared per-item fields are reset first, because the per-type switch below only
		// overrides some of them and the rest would otherwise carry over from the previous item.
		portraitOffsetX = 0;
		portraitOffsetY = 0;
		portraitScale = 1.2f;
		unlocked = false;
		thumbOffsetX = 0;
		
		switch(tab.objectKind){
		case objectKinds.unit:
			scale = unitScale[index];
			thumbWidth = unitThumbWidth[index];
			// A unit or skill counts as unlocked when its data lv is above 0. The matching counter
			// feeds SetProgressBar.
			if (DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, type)]["lv"] > 0){
				unlocked = true;
				unitUnlocked++;
			}
			break;
		case objectKinds.action:
			scale = actionScale[index];
			thumbWidth = actionThumbWidth[index];
			if (DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, type)]["lv"] > 0){
				unlocked = true;
				actionUnlocked++;
			}
			break;
		case objectKinds.enemy:
			// CreateCategories only passes defeated enemies (and the first one) here, so every
			// enemy thumbnail is shown in colour and counted.
			scale = enemyScale[index];
			thumbWidth = enemyThumbWidth[index];
			portraitOffsetX = 0.5f;
			thumbOffsetX = 0.1f;
			// Some enemy types get an extra rightward shift of the icon inside the thumbnail: 0.2
			// in total for 7, 35 and 10, 0.35 for 8 and 13, and 0.6 for 27.
			if (type == 7 || type == 35 || type == 10){
				thumbOffsetX += 0.1f;
			}else if (type == 8 || type == 13){
				thumbOffsetX += 0.25f;
			}else if (type == 27){
				thumbOffsetX += 0.5f;
			}
			unlocked = true;
			enemyUnlocked++;
			break;
		}
		
		// The thumbnail is placed in world space at the container's position plus xPos and then
		// parented, so it keeps that world spot under the container.
		sliderItem = (Transform) Instantiate(sliderItemPrefab, new Vector3(tab.scContainerTransform.position.x + xPos, tab.scContainerTransform.position.y, tab.scContainerTransform.position.z), Quaternion.identity);
		sliderItem.parent = tab.scContainerTransform;
		sliderButton = sliderItem.GetComponent<ButtonController>();
		sliderButton.objectKind = tab.objectKind;
		sliderButton.objectType = (objectTypes)type;
		// Without a prefab the button stays empty: it gets no icon and no portrait, and no entry
		// in sliderButtons or portraits, so itemSelect ignores it.
		if (PrefabManager.instance.prefabTable.ContainsKey(type)){
			sliderIcon = null;
			sliderIconAnim = null;
			shadow = null;
			mesh = null;
			tempPortrait = null;
			shadowYpos = -0.3f;
			
			portraitSpecialMesh = null;
			portraitMesh = null;
			
			// The icon is the prefab child named after the type plus Mesh, with the first letter
			// upper-cased. Type 31 instead looks up CoconutMesh and is moved 0.1 left, rather than
			// shifted by thumbOffsetX.
			if (type == 31){
				sliderIcon = (Transform) Instantiate(PrefabManager.instance.prefabTable[type].Find("CoconutMesh"), new Vector3(sliderItem.position.x - 0.1f, sliderItem.position.y, sliderItem.position.z), Quaternion.identity);
			}else{
				sliderIcon = (Transform) Instantiate(PrefabManager.instance.prefabTable[type].Find(GameManager.UppercaseFirst(((objectTypes)type).ToString() + "Mesh")), new Vector3(sliderItem.position.x + thumbOffsetX, sliderItem.position.y, sliderItem.position.z), Quaternion.identity);
			}
			
			if (sliderIcon != null){
				sliderIcon.parent = sliderItem;
				sliderIcon.localScale = new Vector3(scale, scale, 1);
				sliderIconAnim = sliderIcon.GetComponent<Animation>();
				
				// Type 33 gets a shadow created and named Shadow here, so the Shadow lookup below
				// finds it like any prefab shadow.
				if (type == 33){
					Transform newShadow = (Transform) Instantiate(PrefabManager.instance.smallShadow, new Vector3(sliderIcon.position.x, sliderIcon.position.y - 0.6f, sliderIcon.position.z + 1), Quaternion.identity);
					newShadow.name = "Shadow";
					newShadow.parent = sliderIcon;
				}
				
				// When a shadow exists, its local y replaces the default -0.3 and its height scale
				// starts at 0.5. The per-type cases below may change either value.
				shadow = sliderIcon.Find("Shadow");
				if (shadow != null){
					shadowYpos = shadow.localPosition.y;
					shadowYscale = 0.5f;
				}
				
				// The mesh that gets greyed, coloured and copied into the portrait is the icon's
				// child named after the type. Some cases below pick a different child.
				mesh = sliderIcon.Find(GameManager.UppercaseFirst(((objectTypes)type).ToString()));
				
				// Per-type changes to which child is the mesh, to the shadow size and to the
				// portrait framing. Any type not listed has its idle clip sampled, if the clip
				// exists, so the thumbnail takes a pose from it.
				switch(type){
					case 31: 
						mesh = sliderIcon.Find("Coconut"); 
						GameManager.SetLayer(sliderIcon, 28);
						break;
					case 39: 
						mesh = sliderIcon.Find("Bottle"); 
						shadowYscale = 0.4f;
						portraitScale = 1.35f;
						portraitOffsetX = 0.3f;
						break;
					case 17:
						shadowYscale = 0.6f;
						break;
					case 16:
						shadowYscale = 0.7f;
						break;
					case 40: 
						mesh = sliderIcon.Find("InstantBanana/Magnet");
						StartCoroutine(SampleAnim(sliderIconAnim, "demo"));
						shadowYpos = -0.1f;
						shadowYscale = 0.25f;
						portraitScale = 1.5f;
						portraitOffsetY = -0.1f;
						break;
					case 20:
						StartCoroutine(SampleAnim(sliderIconAnim, "demo"));
						shadowYpos = -0.2f;
						shadowYscale = 0.45f;
						break;
					case 36:
						portraitScale = 1.4f;
						portraitOffsetX = 0.25f;
						portraitOffsetY = 0.1f;
						break;
					case 22:
						sliderIconAnim["demo"].time = 0.9f;
						StartCoroutine(SampleAnim(sliderIconAnim, "demo"));
						shadowYscale = 0.3f;
						portraitScale = 1.4f;
						portraitOffsetX = 0.2f;
						break;
					case 27:
						shadowYpos += 0.25f;
						portraitScale = 0.8f;
						portraitOffsetX = 1.2f;
						break;
					case 49: 
						shadowYpos += 0.4f;
						portraitScale = 0.5f;
						portraitOffsetX = 0.25f;
						portraitOffsetY = -0.35f;
						break;
					default: 
						if (sliderIconAnim["idle"] != null){
							StartCoroutine(SampleAnim(sliderIconAnim, "idle"));
						}
						break;
				}
				
				// Shadows switch to the fading sprite material and the chosen height scale, and go
				// to layer 28 like the mesh.
				if (shadow != null){
					shadow.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.mainSpritesFade;
					shadow.localScale = new Vector3(shadow.localScale.x, shadowYscale, shadow.localScale.z);
					shadow.gameObject.layer = 28;
				}
				
				if (mesh != null){ 
					Renderer meshRenderer = mesh.GetComponent<Renderer>();
					mesh.gameObject.layer = 28;
					// Locked items are greyed. If the mesh uses the sprite material, every
					// renderer under the mesh's parent that shares that material is swapped too.
					// Any other mesh only swaps its own renderer, to the unit greyscale material.
					if (!unlocked){
						if (meshRenderer.sharedMaterial == PrefabManager.instance.mainSpritesMaterial){
							meshRenderer.sharedMaterial = PrefabManager.instance.mainSpritesGreyscale;
							Renderer[] meshRenderers = mesh.parent.GetComponentsInChildren<Renderer>();
							foreach (Renderer renderer in meshRenderers){
								if (renderer.sharedMaterial == PrefabManager.instance.mainSpritesMaterial){
									renderer.sharedMaterial = PrefabManager.instance.mainSpritesGreyscale;
								}
							}
						}else{
							meshRenderer.sharedMaterial = PrefabManager.instance.unitsMaterialGreyscale;
						}
						// thisMesh2 is placed 0.46 in from the thumbnail's left edge and shown.
						// For a 2.6-wide thumbnail that gives x = 0.46 - 1.3 = -0.84. Unlock hides
						// it again.
						sliderButton.thisMesh2.transform.localPosition = new Vector3(0.46f - thumbWidth * 0.5f, sliderButton.thisMesh2.transform.localPosition.y, -0.1f);
						sliderButton.thisMesh2.gameObject.layer = 28;
					}
					// notif keeps a reference to the mesh so Unlock can later restore its
					// material.
					sliderButton.notif = mesh;
				}
				// The collider width equals the thumbnail width, and with the half-plus-half
				// spacing from CreateCategories, neighbouring colliders meet edge to edge.
				if (sliderButton.thisCollider != null){
					sliderButton.thisCollider.size = new Vector3(thumbWidth, sliderButton.thisCollider.size.y, sliderButton.thisCollider.size.z);
				}
				// thisMesh sits on the right edge of the thumbnail, half the width from its
				// centre.
				if (sliderButton.thisMesh != null){
					sliderButton.thisMesh.transform.localPosition = new Vector3(thumbWidth * 0.5f, sliderButton.thisMesh.transform.localPosition.y, sliderButton.thisMesh.transform.localPosition.z);
				}
				// Lowers the icon by the shadow offset and by 1.75 minus the scale. With the
				// default shadow y of -0.3 and a scale of 1, the net shift is +0.3 - 0.75 = -0.45.
				sliderIcon.localPosition = new Vector3(sliderIcon.localPosition.x, sliderIcon.localPosition.y - shadowYpos - (1.75f - scale) , sliderIcon.localPosition.z);
				sliderButtons.Add(type, sliderButton);
				// The portrait is a clone of the finished icon, so it keeps the greyscale
				// materials and layers set above. It is placed at the portrait container, using
				// the per-type offsets plus the icon's own local y.
				tempPortrait = (Transform) Instantiate(sliderIcon, new Vector3(portraitContainer.position.x + portraitOffsetX, portraitContainer.position.y + portraitOffsetY + sliderIcon.localPosition.y, portraitContainer.position.z), Quaternion.identity);
				if (tab.objectKind == objectKinds.unit){
					portraitMesh = tempPortrait.Find(mesh.name);
					// The special look is a child named after the mesh plus Unlock. It stays grey
					// while the unit is locked, and also when the unit is unlocked but has an epic
					// amount of 0.
					portraitSpecialMesh = tempPortrait.Find(mesh.name + "Unlock");
					if (portraitSpecialMesh != null){
						if (!unlocked){
							portraitSpecialMesh.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.unitsMaterialGreyscale;
						}else{
							int i = GameManager.IndexOfInt(DataManager.unlockList, type);
							if (i >= 0 && DataManager.unlockDataList.Length > i && DataManager.unlockDataList[i] != null && DataManager.unlockDataList[i]["amount"] == 0){
								portraitSpecialMesh.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.unitsMaterialGreyscale;
							}
						}
					}
				}
				// Skill portraits keep all their children. For units and enemies, every child
				// except Skeleton, Shadow, the mesh and the special mesh is trashed. The children
				// are collected into a list before any of them is passed to Trash.
				if (tab.objectKind != objectKinds.action){
					List<Transform> childNodes = new List<Transform>();
					foreach (Transform child in tempPortrait){
						childNodes.Add(child);
					}
					for (int i = childNodes.Count - 1; i >= 0; i--){
						if (childNodes[i].name != "Skeleton" && childNodes[i].name != "Shadow" && childNodes[i].name != mesh.name && childNodes[i] != portraitSpecialMesh){
							PrefabManager.instance.Trash(childNodes[i]);
						}
					}
					PrefabManager.instance.EmptyTrash();
				}
				tempPortrait.localScale = new Vector3(portraitScale, portraitScale, 1);
				tempPortrait.parent = portraitContainer;
				Animation anim = tempPortrait.GetComponent<Animation>();
				// Putting attack1 on animation layer 2, above idle on the default layer, lets
				// UnlockAnimate's cross-fade play over the running idle loop.
				if (anim["attack1"] != null){
					anim["attack1"].layer = 2;
				}
				anim.cullingType = AnimationCullingType.BasedOnRenderers;
				if (anim["idle"] != null){
					anim["idle"].speed = 1.3f;
					anim.Play("idle");
				}
				// Every portrait starts on layer 1, and itemSelect moves the chosen one to 25.
				GameManager.SetLayer(tempPortrait, 1);
				portraits.Add(type, tempPortrait);
				portraitsAnim.Add(type, anim);
				
				if (tab.objectKind == objectKinds.unit){
					if (portraitSpecialMesh != null){
						portraitsSpecial.Add(type, portraitSpecialMesh);
					}
					if (portraitMesh != null){
						portraitsNormal.Add(type, portraitMesh);
					}
				}
			}
		}	
	}
	
	/// <summary>
	/// Plays a clip for 0.1 seconds with culling set to always animate, so it advances even when
	/// the renderers are not visible. It then stops the clip and restores renderer-based culling.
	/// </summary>
	IEnumerator SampleAnim(Animation anim, string clip){
		anim.cullingType = AnimationCullingType.AlwaysAnimate;
		anim.Play(clip);
		yield return new WaitForSeconds(0.1f);
		anim.Stop();
		anim.cullingType = AnimationCullingType.BasedOnRenderers;
	}
	
	/// <summary>
	/// Shows the portrait for the type and fills the details panel. Nothing visible changes when
	/// the type has no portrait or is already shown, but currentKind and currentType are updated in
	/// every case.
	/// </summary>
	internal void itemSelect(int kind, int type){
		if (portraits.ContainsKey(type) && itemPortrait != portraits[type]){
			// The previous portrait is hidden before the new one is shown, which keeps at most one
			// portrait on layer 25.
			if (itemPortrait != null){
				GameManager.SetLayer(itemPortrait, 1);
			}
			itemPortrait = portraits[type];
			itemAnim = portraitsAnim[type];
			GameManager.SetLayer(itemPortrait, 25);
			// A unit with a special mesh opens in the normal view: its special mesh is hidden, and
			// the special button appears with the label for switching to the special view.
			if (kind == (int)objectKinds.unit && portraitsSpecial.ContainsKey(type) && portraitsSpecial[type] != null){
				portraitsSpecial[type].gameObject.layer = 1;
				GameManager.SetLayer(specialButton.transform, 25);
				specialButton.objectKind = (objectKinds)kind;
				specialButton.objectType = (objectTypes)type;
				specialButton.textMesh.text = TextManager.GetText("gallery special");
			}else{
				GameManager.SetLayer(specialButton.transform, 1);
			}	
			// The unlock button remembers the item it acts for; SetItemText below sets its label,
			// position and release action.
			unlockButton.objectKind = (objectKinds)kind;
			unlockButton.objectType = (objectTypes)type;
			SelectAnimate(type);
			SetItemText(kind, type);
		}
		currentKind = kind;
		currentType = type;
	}

	/// <summary>
	/// Used on selection. Unlike UnlockAnimate it has no attack1 fallback, so an item without a
	/// demo clip keeps its idle loop.
	/// </summary>
	void SelectAnimate(int type = 0){
		if (itemAnim != null){
			if (type == 22){	
				itemAnim.Play("hit");
			}else if (itemAnim["demo"] != null){
				itemAnim.Play("demo");
			}
		}
	}

	/// <summary>
	/// Same choice as SelectAnimate, plus a fallback that cross-fades to attack1 over 0.2 seconds
	/// when there is no demo clip.
	/// </summary>
	void UnlockAnimate(int type = 0){
		if (itemAnim != null){
			if (type == 22){	
				itemAnim.Play("hit");
			}else if (itemAnim["demo"] != null){
				itemAnim.Play("demo");
			}else if (itemAnim["attack1"] != null){
				itemAnim.CrossFade("attack1", 0.2f);
			}
		}
	}
	
	/// <summary>
	/// The first call after an unlock restores the normal material on the portrait and thumbnail
	/// and hides the lock marker. Later calls (after an epic purchase) refresh the special text and
	/// colour the special mesh. Only units have entries in portraitsNormal and portraitsSpecial, so
	/// a skill always takes the first path.
	/// </summary>
	internal void Unlock(){
		if (!portraitsNormal.ContainsKey(currentType) || portraitsNormal[currentType].GetComponent<Renderer>().sharedMaterial != PrefabManager.instance.unitMaterial){
			if (portraitsNormal.ContainsKey(currentType)){
				portraitsNormal[currentType].GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.unitMaterial;
			}
			// The thumbnail's mesh gets the unit material back and its thisMesh2 is hidden. This
			// path reads sliderButtons, so currentType must be a type that was built with a
			// prefab.
			sliderButtons[currentType].notif.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.unitMaterial;
			sliderButtons[currentType].thisMesh2.gameObject.layer = 1;	
			SetItemText(currentKind, currentType);
		}else{
			// The special text is redrawn with the new epic level before the special mesh is
			// coloured.
			SetItemText(currentKind, currentType, true);
			if (portraitsSpecial[currentType].GetComponent<Renderer>().sharedMaterial != PrefabManager.instance.unitMaterial){
				portraitsSpecial[currentType].GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.unitMaterial;
			}
		}
		GuiManager.instance.buttonLayer = GameManager.layerButtons;
		UnlockAnimate(currentType);
		AudioManager.instance.PlayCollection(audioTypes.upgrade);
	}

	/// <summary>
	/// Fills the title, byline, value and body text for one item and sets up the unlock and special
	/// buttons. special selects a unit's epic text. Any kind other than the three categories only
	/// hides the stars.
	/// </summary>
	void SetItemText(int kind, int type, bool special = false){
		
		// The star group is hidden first. Only the special unit branch shows stars again, through
		// SetStars.
		GameManager.SetLayer(portraitStar1.parent, 1);
		
		switch(kind){
			
			case (int)objectKinds.unit:
				#region units
				// i indexes the data lists, which follow unitList order, and j indexes the text
				// tables, which follow unitOrder order. The two orders need not match.
				int i = GameManager.IndexOfInt(DataManager.unitList, type);
				int j = GameManager.IndexOfInt(DataManager.unitOrder, type);
				if (special){
					if (unitSpecialText.Length > j && unitSpecialText[j] != null){
						title.text = unitSpecialText[j]["title"];
						byline.text = unitSpecialText[j]["byline"];
						toughness.text = TextManager.GetText("effect");
						toughnessValue.text = unitSpecialText[j]["effect"];
						toughnessValue.transform.localPosition = effectValuePos;
						specialButton.textMeshRenderer.material.color = GuiManager.colorUnit;
						title.GetComponent<Renderer>().material.color = GuiManager.colorEpic;
						GuiManager.WrapText(text, unitSpecialText[j]["text"], 8f);
						int unlockIndex = GameManager.IndexOfInt(DataManager.unlockList, type);
						// epicLevel stays -1 when the unit has no unlock data. In that case neither the
						// buy branch nor the max branch runs, and SetStars shows nothing.
						int epicLevel = -1;
						if (unlockIndex >= 0 && DataManager.unlockDataList.Length > unlockIndex && DataManager.unlockDataList[unlockIndex] != null){
							epicLevel = DataManager.unlockDataList[unlockIndex]["amount"];
						}
						GameManager.SetLayer(specialTitle.transform.parent, 25);
						// Levels 0 to 2 offer the next epic level. Level 0 gets the first-level
						// heading and epic1, level 1 shows epic2, and level 2 shows epic3.
						if (epicLevel >= 0 && epicLevel < 3){			
							if (epicLevel == 0){
								specialTitle.text = TextManager.GetText("first epic level");
							}else{
								specialTitle.text = TextManager.GetText("next epic level");
							}
							specialText.text = unitSpecialText[j]["epic" + (epicLevel + 1)];
							unlockButton.transform.localPosition = unlockSpecialPos;
							// The price comes from SManager.GetP for this type. The lambda
							// captures type, so the button stays bound to this unit until a later
							// SetItemText replaces the action.
							unlockButton.textMesh.text = SManager.GetP(type).ToString();
							unlockButton.onReleaseProcedure = () =>
							{
								GuiManager.instance.ToggleSConfirmWindow(true, null, 12, type);
							};
							GameManager.SetLayer(unlockButton.transform, 25);		
						}else if (epicLevel > 2){
							specialTitle.text = TextManager.GetText("max epic effect");
							specialText.text = unitSpecialText[j]["epic3"];
							GameManager.SetLayer(unlockButton.transform, 1);
						}
						// With epicLevel at -1, SetStars matches no case and shows no star.
						SetStars(epicLevel);
					}
				}else if (i >= 0 && DataManager.unitDataList.Length > i && DataManager.unitDataList[i] != null){
					// The title comes from unitUpgradeDataList at index i, not from unitText.
					title.text = DataManager.unitUpgradeDataList[i]["title"];
					if (title.GetComponent<Renderer>().material.color != GuiManager.colorUnit){
						title.GetComponent<Renderer>().material.color = GuiManager.colorUnit;
					}
					if (unitText.Length > j){
						byline.text = unitText[j]["byline"];
						toughness.text = TextManager.GetText("main role");
						toughnessValue.text = unitText[j]["type"];
						// These positions and colours are written only when they differ from the
						// target value.
						if ((Vector2)toughnessValue.transform.localPosition != roleValuePos){
							toughnessValue.transform.localPosition = roleValuePos;
						}
						if (specialButton.textMeshRenderer.material.color != GuiManager.colorEpic){
							specialButton.textMeshRenderer.material.color = GuiManager.colorEpic;
						}
						GuiManager.WrapText(text, unitText[j]["text"], 8f);
					}
					// The special heading and text group is hidden in the normal view.
					GameManager.SetLayer(specialTitle.transform.parent, 1);
					// A unit at level 0 shows the unlock button at the level position with its
					// unlockCost, and releasing it calls GuiManager.Upgrade for this kind and
					// type. The special button stays hidden until the unit is unlocked.
					if (DataManager.unitDataList[i]["lv"] == 0){
						unlockButton.transform.localPosition = unlockLevelPos;
						unlockButton.onReleaseProcedure = () =>
						{
							GuiManager.instance.Upgrade(kind, type);
						};
						unlockButton.textMesh.text = DataManager.unitDataList[i]["unlockCost"].ToString();	
						GameManager.SetLayer(unlockButton.transform, 25);						
						portraitLock.gameObject.layer = 25;
						GameManager.SetLayer(specialButton.transform, 1);
					}else{
						GameManager.SetLayer(unlockButton.transform, 1);
						// An unlocked unit shows the special button only if its portrait has a
						// special mesh.
						if (portraitsSpecial.ContainsKey(type)){
							GameManager.SetLayer(specialButton.transform, 25);
						}
					}
				}
				break;
				#endregion
			case (int)objectKinds.action:
				#region actions
				// Same index split as for units: actionList for the data, actionOrder for the
				// text.
				i = GameManager.IndexOfInt(DataManager.actionList, type);
				j = GameManager.IndexOfInt(DataManager.actionOrder, type);
				if (DataManager.actionDataList.Length > i && DataManager.actionDataList[i] != null){
					title.text = DataManager.actionUpgradeDataList[i]["title"];
					if (actionText.Length > j){
						// The skill's type string goes into the value slot that CatSwitch labelled
						// type.
						toughnessValue.text = actionText[j]["type"];
						byline.text = actionText[j]["byline"];
						GuiManager.WrapText(text, actionText[j]["text"], 8f);
					}
					// The lock icon's group is hidden, then the lock itself is shown again only
					// for a skill at level 0.
					GameManager.SetLayer(portraitLock.parent, 1);
					if (DataManager.actionDataList[i]["lv"] == 0){
						unlockButton.transform.localPosition = unlockLevelPos;
						unlockButton.onReleaseProcedure = () =>
						{
							GuiManager.instance.Upgrade(kind, type);
						};
						unlockButton.textMesh.text = DataManager.actionDataList[i]["unlockCost"].ToString();	
						GameManager.SetLayer(unlockButton.transform, 25);						
						portraitLock.gameObject.layer = 25;
					}else{
						GameManager.SetLayer(unlockButton.transform, 1);
					}
				}
				break;
				#endregion
			case (int)objectKinds.enemy:
				#region enemies
				// Enemy text is indexed by position in enemyList. Enemies never show an unlock
				// button or a lock.
				i = GameManager.IndexOfInt(DataManager.enemyList, type);
				if (enemyText.Length > i && enemyText[i] != null){
					title.text = enemyText[i]["title"];
					toughnessValue.text = enemyText[i]["toughness"];
					damageValue.text = enemyText[i]["damage"];
					byline.text = enemyText[i]["byline"];
					GuiManager.WrapText(text, enemyText[i]["text"], 8f);
				}
				GameManager.SetLayer(unlockButton.transform, 1);				
				GameManager.SetLayer(portraitLock.parent, 1);
				break;
				#endregion
			}
	}
	
	/// <summary>
	/// Shows one filled star per epic level and moves the empty star onto the next slot still to
	/// earn. Example: level 2 fills stars 1 and 2 and puts the empty star at star 3. Level 3 fills
	/// all three with no empty star, and any other value changes nothing.
	/// </summary>
	void SetStars(int level){
		switch(level){
			case 0:
				portraitEmptyStar.localPosition = portraitStar1.localPosition;
				portraitEmptyStar.gameObject.layer = 25;
				break;
			case 1:
				portraitEmptyStar.localPosition = portraitStar2.localPosition;
				portraitEmptyStar.gameObject.layer = 25;
				portraitStar1.gameObject.layer = 25;
				break;
			case 2:
				portraitEmptyStar.localPosition = portraitStar3.localPosition;
				portraitEmptyStar.gameObject.layer = 25;
				portraitStar1.gameObject.layer = 25;
				portraitStar2.gameObject.layer = 25;
				break;
			case 3:
				portraitStar1.gameObject.layer = 25;
				portraitStar2.gameObject.layer = 25;
				portraitStar3.gameObject.layer = 25;
				break;
		}
	}	
	
	/// <summary>
	/// Flips a unit between its normal and special views. The special mesh's layer holds the state:
	/// if it is on layer 1, the call switches to the special view, and otherwise back to normal.
	/// Types without a special mesh are ignored.
	/// </summary>
	internal void ToggleSpecial(int kind, int type){
		if (portraitsSpecial.ContainsKey(type) && portraitsSpecial[type] != null){
			if (portraitsSpecial[type].gameObject.layer == 1){
				portraitsSpecial[type].gameObject.layer = 25;
				if (portraitsNormal.ContainsKey(type) && portraitsNormal[type] != null){
					portraitsNormal[type].gameObject.layer = 1;
				}
				SetItemText(kind, type, true);
				specialButton.textMesh.text = TextManager.GetText("gallery normal");
			}else{
				portraitsSpecial[type].gameObject.layer = 1;
				if (portraitsNormal.ContainsKey(type) && portraitsNormal[type] != null){
					portraitsNormal[type].gameObject.layer = 25;
				}
				SetItemText(kind, type);
				specialButton.textMesh.text = TextManager.GetText("gallery special");
			}
		}
	}
	
	/// <summary>
	/// Activates one tab and resets every other tab. It then resets dragging and the progress bars,
	/// and selects the tab's default item: type 33 for units, 31 for skills and 0 for enemies.
	/// </summary>
	internal void CatSwitch(ButtonController tab){
		for (int i = 0; i < tabControllers.Length; i++){
			// Every other tab gets the plain material, hides its thisMesh2, returns to y 0, hides
			// its row and becomes clickable again.
			if (tabControllers[i] != tab){
				tabControllers[i].thisMeshRenderer.sharedMaterial = PrefabManager.instance.guiMaterial;
				tabControllers[i].thisMesh2.gameObject.layer = 1;
				tabControllers[i].thisTransform.localPosition = new Vector2(tabControllers[i].thisTransform.localPosition.x, 0);
				tabControllers[i].scTransform.gameObject.SetActive(false);
				tabControllers[i].buttonActive = true;
			}
		}
		// The chosen tab is made unclickable, darkened, lowered by 0.05, and its row is activated.
		tab.buttonActive = false;
		tab.thisMeshRenderer.sharedMaterial = PrefabManager.instance.guiMaterialDarkMedium;
		tab.thisMesh2.gameObject.layer = 25;
		tab.thisTransform.localPosition = new Vector2(tab.thisTransform.localPosition.x, -0.05f);
		tab.scTransform.gameObject.SetActive(true);
		SetDragCat(tab);
		SetProgressBar(tab);
		
		switch(tab.objectKind){
			case objectKinds.unit:
				title.GetComponent<Renderer>().material.color = GuiManager.colorUnit;
				toughness.text = TextManager.GetText("main role");
				toughnessValue.transform.localPosition = roleValuePos;
				text.transform.localPosition = defaultTextPos;
				// Labels and positions are set before itemSelect, whose SetItemText then fills in
				// the values.
				itemSelect((int)objectKinds.unit, 33);
				GameManager.SetLayer(damage.transform, 1);
				break;
			case objectKinds.action:
				title.GetComponent<Renderer>().material.color = GuiManager.colorAction;
				toughness.text = TextManager.GetText("type");
				toughnessValue.transform.localPosition = typeValuePos;
				text.transform.localPosition = actionTextPos;
				itemSelect((int)objectKinds.action, 31);
				GameManager.SetLayer(damage.transform, 1);
				
				// The special title and text are hidden for skills and enemies. For units,
				// SetItemText shows or hides their parent group.
				specialTitle.gameObject.layer = 1;
				specialText.gameObject.layer = 1;
				
				break;
			case objectKinds.enemy:
				title.GetComponent<Renderer>().material.color = GuiManager.colorEnemy;
				toughness.text = TextManager.GetText("toughness");
				toughnessValue.transform.localPosition = toughnessValuePos;
				text.transform.localPosition = enemyTextPos;
				itemSelect((int)objectKinds.enemy, 0);
				GameManager.SetLayer(damage.transform, 25);
				
				specialTitle.gameObject.layer = 1;
				specialText.gameObject.layer = 1;
				
				break;
		}
	}
	
	/// <summary>
	/// Points GuiManager's drag handling at this tab's slider, scrolled back to the start, with the
	/// drag state cleared and the limit taken from GetDragLimit.
	/// </summary>
	void SetDragCat(ButtonController tab){
		tab.scSliderTransform.localPosition = new Vector3(0, 0, 0);
		GuiManager.instance.sCatTransform = tab.scTransform;
		GuiManager.instance.sDragLimitX = GetDragLimit(tab);
		GuiManager.instance.drag = false;
		GuiManager.instance.dragPos = new Vector3(0, 0, 0);
		GuiManager.instance.dragOffset = GuiManager.instance.dragPos;
		GuiManager.instance.sDragTransform = tab.scSliderTransform;
	}
	
	/// <summary>
	/// Finds the right edge of the tab's row. For buttons in this tab's container, f becomes the
	/// button's centre x plus half its collider width whenever that centre lies past the current f.
	/// The part beyond 13 units, scaled by the window, is the drag range, and anything under 1.3
	/// means no dragging. Example: a last centre of 30 with a 4.2-wide collider gives 32.1 - 13 =
	/// 19.1 at scale 1.
	/// </summary>
	float GetDragLimit(ButtonController tab){
		float f = 0;
		foreach (KeyValuePair<int, ButtonController> sButton in sliderButtons){
			if (sButton.Value.thisTransform.parent == tab.scContainerTransform){
				if (sButton.Value.thisTransform.localPosition.x > f){
					f = sButton.Value.thisTransform.localPosition.x + sButton.Value.thisCollider.bounds.size.x * 0.5f;	
				}
			}
		}
		f = (f - 13) * window.localScale.x;
		if (f < 1.3f){ 
			f = 0;
		}
		return f;
	}

	/// <summary>
	/// Sets the progress text and bar for the tab. The unit tab also shows the epic bar, and the
	/// other tabs hide it.
	/// </summary>
	void SetProgressBar(ButtonController tab){
		
		// Bars grow rightward from barOffset: width = barSize × fraction and centre = barOffset +
		// width / 2. At 5 of 11 units the fraction is 0.4545, the text reads 45%, the width is
		// 1.745 and the centre is -1.057.
		float barSize = 3.84f;
		float barOffset = -1.93f;
		
		switch(tab.objectKind){
			case objectKinds.unit:
				ProgressText.text = TextManager.GetText("animals rescued");
				progressAmount = unitUnlocked / DataManager.unitOrder.Length;
				
				// The epic maximum is three levels for every unit in unitList but one. With 11
				// units that is 30, so 9 bought levels show 30%.
				epicProgressAmount = epicUnlocked / ((DataManager.unitList.Length - 1) * 3);
				epicProgressAmountText.text = Mathf.RoundToInt(epicProgressAmount * 100) + "%";
				epicSliderTop.localScale = new Vector3(barSize * epicProgressAmount, epicSliderTop.localScale.y, epicSliderTop.localScale.z);
				epicSliderTop.localPosition = new Vector3(barOffset + (epicSliderTop.localScale.x * 0.5f), epicSliderTop.localPosition.y, epicSliderTop.localPosition.z);
				// The background's position is set 0.06 short of the filled bar's right end. At
				// 100% it is left where it was.
				if (epicProgressAmount < 1){
					epicSliderBG.localPosition = new Vector3(epicSliderTop.localPosition.x + epicSliderTop.localScale.x * 0.5f - 0.06f, epicSliderBG.localPosition.y, epicSliderBG.localPosition.z);
				}
				GameManager.SetLayer(epicSliderTop.transform.parent, 25);
				break;
			case objectKinds.action:
				ProgressText.text = TextManager.GetText("skills unlocked");
				progressAmount = actionUnlocked / DataManager.actionOrder.Length;
				GameManager.SetLayer(epicSliderTop.transform.parent, 1);
				break;
			case objectKinds.enemy:
				ProgressText.text = TextManager.GetText("enemies defeated");
				// enemyUnlocked counts only the placed thumbnails, so this is the share of
				// enemyList that has been placed.
				progressAmount = enemyUnlocked / DataManager.enemyList.Length;
				GameManager.SetLayer(epicSliderTop.transform.parent, 1);
				break;
		}
		
		ProgressAmountText.text = Mathf.RoundToInt(progressAmount * 100) + "%";
		sliderTop.localScale = new Vector3(barSize * progressAmount, sliderTop.localScale.y, sliderTop.localScale.z);
		sliderTop.localPosition = new Vector3(barOffset + (sliderTop.localScale.x * 0.5f), sliderTop.localPosition.y, sliderTop.localPosition.z);
		
		if (progressAmount < 1){
			sliderBG.localPosition = new Vector3(sliderTop.localPosition.x + sliderTop.localScale.x * 0.5f - 0.06f, sliderBG.localPosition.y, sliderBG.localPosition.z);
		}
	}
}
