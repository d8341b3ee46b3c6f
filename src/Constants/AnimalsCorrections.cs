/*
 * Supplies per-animal Vector3 adjustments looked up by name: a position offset and a scale for
 * general use, and a separate position and scale for the match-it case. All four static
 * dictionaries are filled together the first time any getter runs, through InitIfNotYet, and are
 * not written again after that. Each getter returns the stored vector or a neutral default: zero
 * for positions and one for scales. Callers can therefore apply the result without first checking
 * whether the name is known. Keys are plain strings, either enum member names from ToString or
 * literals spelled the same way.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Velterel.Constants {
/// <summary>
/// Static with no instance state, so every caller in the program reads the same four tables once
/// they are filled.
/// </summary>
public static class AnimalsCorrections {
	
	
	/// <summary>
	/// Position offsets keyed by animal name; InitAnimalsCorrections writes one entry per line,
	/// covering each group of animals.
	/// </summary>
	private static Dictionary<string, Vector3> AnimalsPositions = new Dictionary<string, Vector3> ();
	/// <summary>
	/// Scale factors keyed by name; only a few animals have entries, so most names fall back to
	/// Vector3.one in GetScaleFor.
	/// </summary>
	private static Dictionary<string, Vector3> AnimalsScales    = new Dictionary<string, Vector3> ();
	
	/// <summary>
	/// Match-it position offsets. Most keys are written as string literals rather than through enum
	/// ToString, so a renamed enum member would no longer match its literal key here.
	/// </summary>
	private static Dictionary<string, Vector3> AnimalsMatchItPositions = new Dictionary<string, Vector3> ();
	/// <summary>
	/// Match-it scales, keyed by the same kind of names as the match-it positions but filled
	/// separately.
	/// </summary>
	private static Dictionary<string, Vector3> AnimalsMatchItScales    = new Dictionary<string, Vector3> ();

	/// <summary>
	/// Set only after both fill methods return. If either throws, it stays false and the next
	/// getter call runs both again. That rerun does not fail on existing keys, because every write
	/// uses the indexer and overwrites rather than adding.
	/// </summary>
	private static bool IsInited = false;

	
	/// <summary>
	/// General position lookup; a name with no entry yields Vector3.zero, so adding the result to a
	/// position leaves it unchanged. Like every getter, it passes the name to ContainsKey, which
	/// throws ArgumentNullException for null.
	/// </summary>
	public static Vector3 GetPositionFor(string name){
		InitIfNotYet ();
		// Matching uses the default string comparer and is case-sensitive: "lion" misses and
		// returns zero, while "Lion" returns (-0.02, 0.46, 0).
		return AnimalsPositions.ContainsKey(name) ? AnimalsPositions[name] : Vector3.zero;
	}	

	/// <summary>
	/// Match-it scale lookup, for example "Lion" gives (2.1, 2.1, 1), while a name missing from
	/// this table gives Vector3.one.
	/// </summary>
	public static Vector3 GetMatchItScaleFor(string name){
		InitIfNotYet ();
		return AnimalsMatchItScales.ContainsKey(name) ? AnimalsMatchItScales[name] : Vector3.one;
	}
	
	/// <summary>
	/// Match-it position lookup with Vector3.zero as default; Elephant's stored entry is also zero,
	/// so it returns the same as an unknown name would.
	/// </summary>
	public static Vector3 GetMatchItPositionFor(string name){
		InitIfNotYet ();
		return AnimalsMatchItPositions.ContainsKey(name) ? AnimalsMatchItPositions[name] : Vector3.zero;
	}

	/// <summary>
	/// General scale lookup: "Hippo" gives (0.8, 0.8, 1), but "Lion", absent from AnimalsScales,
	/// falls back to Vector3.one. The general and match-it tables are independent, so "Lion" scales
	/// by 1 here and by 2.1 in GetMatchItScaleFor.
	/// </summary>
	public static Vector3 GetScaleFor(string name){
		InitIfNotYet ();
		return AnimalsScales.ContainsKey(name) ? AnimalsScales[name] : Vector3.one;
	}

	/// <summary>
	/// One-time fill shared by all four getters; the two fill methods write disjoint dictionaries,
	/// so their order does not change the result.
	/// </summary>
	private static void InitIfNotYet(){
		if (!IsInited) {
			InitAnimalsCorrections ();
			InitAnimalsMatchItCorrections ();
			// Set last so the flag is true only once both tables have been completely written.
			IsInited = true;
		}
	}

	/// <summary>
	/// Fills AnimalsPositions for each animal group, then AnimalsScales for the few that get a
	/// non-unit scale. Keys come from enum ToString, which returns the member name, so
	/// JungleAnimals.Lion becomes the key "Lion".
	/// </summary>
	private static void InitAnimalsCorrections(){
		
		AnimalsPositions 	[JungleAnimals.Elephant.ToString()] = new Vector3 (0.03f,0.48f,0f);
		AnimalsPositions 	[JungleAnimals.Lion.ToString()] = new Vector3 (-0.02f,0.46f,0f);
		AnimalsPositions 	[JungleAnimals.Hippo.ToString()] = new Vector3 (-0.03f,0.45f,0f);
		AnimalsPositions 	[JungleAnimals.Crocodile.ToString()] = new Vector3 (-0.13f,0.57f,0f);
		AnimalsPositions 	[JungleAnimals.Monkey.ToString()] = new Vector3 (-0.1f,0.5f,0f);
		AnimalsPositions 	[JungleAnimals.Gorilla.ToString()] = new Vector3 (0.06f,0.43f,0f);
		AnimalsPositions 	[JungleAnimals.Giraffe.ToString()] = new Vector3 (0.05f,0.6f,0f);
		AnimalsPositions 	[JungleAnimals.Bear.ToString()] = new Vector3 (0f,0.47f,0f);
		AnimalsPositions 	[JungleAnimals.Tiger.ToString()] = new Vector3 (0f,0.52f,0f);
		AnimalsPositions 	[JungleAnimals.Snake.ToString()] = new Vector3 (-0.15f,0.37f,0f);

		// Names shared across groups land on one key: HomeAnimals.Turtle here and
		// SeaAnimals.Turtle below both give "Turtle", and the later sea write replaces (0.1, 0.5,
		// 0) with (0, 0.45, 0).
		AnimalsPositions [HomeAnimals.Cat.ToString ()] = new Vector3 (0.5f, 0.4f, 0f);
		AnimalsPositions [HomeAnimals.Dog.ToString ()] = new Vector3 (0.54f, 0.4f, 0f);
		AnimalsPositions [HomeAnimals.Turtle.ToString ()] = new Vector3 (0.1f, 0.5f, 0f);
		AnimalsPositions [HomeAnimals.Frog.ToString ()] = new Vector3 (0f, 0.65f, 0f);
		AnimalsPositions [HomeAnimals.Mouse.ToString ()] = new Vector3 (0.15f, 0.5f, 0f);
		AnimalsPositions [HomeAnimals.Parrot.ToString ()] = new Vector3 (0f, 0.6f, 0f);
		AnimalsPositions [HomeAnimals.Canary.ToString ()] = new Vector3 (0.12f, 0.58f, 0f);
		AnimalsPositions [HomeAnimals.Iguana.ToString ()] = new Vector3 (-0.03f, 0.47f, 0f);
		AnimalsPositions [HomeAnimals.Snail.ToString ()] = new Vector3 (0.15f, 0.38f, 0f);
		AnimalsPositions [HomeAnimals.Rabbit.ToString ()] = new Vector3 (0.15f, 0.45f, 0f);

		// Farm offsets mostly share y of 0.40 with x of zero; Rooster differs with x of -0.5.
		AnimalsPositions [FarmAnimals.Cow.ToString ()] = new Vector3 (0f,0.40f,0f);
		AnimalsPositions [FarmAnimals.Chicken.ToString ()] = new Vector3 (0f,0.40f,0f);
		AnimalsPositions [FarmAnimals.Horse.ToString ()] = new Vector3 (-0.03f,0.40f,0f);
		AnimalsPositions [FarmAnimals.Sheep.ToString ()] = new Vector3 (0f,0.40f,0f);
		AnimalsPositions [FarmAnimals.Chick.ToString ()] = new Vector3 (0f,0.40f,0f);
		AnimalsPositions [FarmAnimals.Peacock.ToString ()] = new Vector3 (0f,0.45f,0f);
		AnimalsPositions [FarmAnimals.Duckling.ToString ()] = new Vector3 (0.05f,0.33f,0f);
		AnimalsPositions [FarmAnimals.Rooster.ToString ()] = new Vector3 (-0.5f,0.40f,0f);
		AnimalsPositions [FarmAnimals.Pig.ToString ()] = new Vector3 (0.03f,0.47f,0f);
		AnimalsPositions [FarmAnimals.Pigeon.ToString ()] = new Vector3 (0.03f,0.47f,0f);

		// Some sea offsets reach higher y values than the groups above, such as 1.4 for Octopus
		// and 1.15 for SwordFish, against a 0.33 to 0.65 range there.
		AnimalsPositions[SeaAnimals.Dolphin.ToString()] = new Vector3(1.28f,0.70f,0f);  
		AnimalsPositions[SeaAnimals.Crab.ToString()] = new Vector3(0f,0.40f,0f); 			          
		AnimalsPositions[SeaAnimals.BlowFish.ToString()] = new Vector3(-0.03f,0.40f,0f);    
		AnimalsPositions[SeaAnimals.Octopus.ToString()] = new Vector3(0.14f,1.4f,0f);                 
		AnimalsPositions[SeaAnimals.SeaHorse.ToString()] = new Vector3(0f,0.40f,0f);            
		AnimalsPositions[SeaAnimals.Turtle.ToString()] = new Vector3(0f,0.45f,0f);              
		AnimalsPositions[SeaAnimals.Shark.ToString()] = new Vector3(0f,1f,0f);                 
		AnimalsPositions[SeaAnimals.Star.ToString()] = new Vector3(-0.04f,0.40f,0f);               
		AnimalsPositions[SeaAnimals.Stingray.ToString()] = new Vector3(0.03f,0.47f,0f);            
		AnimalsPositions[SeaAnimals.SwordFish.ToString()] = new Vector3(0.03f,1.15f,0f);  

		AnimalsPositions[BirdsAnimals.Condor.ToString()] = new Vector3(-0.1f,0.53f,0f);           
		AnimalsPositions[BirdsAnimals.Crow.ToString()] = new Vector3(0.3f,0.47f,0f);              
		AnimalsPositions[BirdsAnimals.Eagle.ToString()] = new Vector3(0.43f,0.63f,0f);             
		AnimalsPositions[BirdsAnimals.Flamingo.ToString()] = new Vector3(0f,0.57f,0f);           
		AnimalsPositions[BirdsAnimals.Hawk.ToString()] = new Vector3(0.23f,0.4f,0f);          
		AnimalsPositions[BirdsAnimals.Heron.ToString()] = new Vector3(-0.17f,0.53f,0f);              
		AnimalsPositions[BirdsAnimals.Pelican.ToString()] = new Vector3(0f,0.43f,0f);             
		AnimalsPositions[BirdsAnimals.Seagull.ToString()] = new Vector3(0.2f,0.43f,0f);
		AnimalsPositions[BirdsAnimals.Toucan.ToString()] = new Vector3(0f,0.47f,0f);
		// Toucan and Tucan are separate members, so they produce separate keys and each keeps its
		// own entry.
		AnimalsPositions[BirdsAnimals.Tucan.ToString()] = new Vector3(0f,0.6f,0f);

		AnimalsPositions[ForestAnimals.Bat.ToString()] = new Vector3(0f,0.57f,0f);                
		AnimalsPositions[ForestAnimals.Beaver.ToString()] = new Vector3(-0.43f,0.68f,0f);          
		AnimalsPositions[ForestAnimals.Deer.ToString()] = new Vector3(0.07f,0.59f,0f);               
		AnimalsPositions[ForestAnimals.Fox.ToString()] = new Vector3(-0.38f,0.47f,0f);            
		AnimalsPositions[ForestAnimals.Koala.ToString()] = new Vector3(0f,0.42f,0f);             
		AnimalsPositions[ForestAnimals.Owl.ToString()] = new Vector3(0f,0.6f,0f);                 
		AnimalsPositions[ForestAnimals.Panda.ToString()] = new Vector3(0.30f,0.70f,0f);           
		AnimalsPositions[ForestAnimals.Raccoon.ToString()] = new Vector3(-0.08f,0.47f,0f);          
		AnimalsPositions[ForestAnimals.Skunk.ToString()] = new Vector3(0.17f,0.37f,0f);            
		AnimalsPositions[ForestAnimals.Woodpecker.ToString()] = new Vector3(0f,0.56f,0f);

		AnimalsPositions[InsectsAnimals.Dragonfly.ToString()] = new Vector3(-0.32f,0.43f,0f);          
		AnimalsPositions[InsectsAnimals.Centipede.ToString()] = new Vector3(0.27f,0.4f,0f);            
		AnimalsPositions[InsectsAnimals.Fly.ToString()] = new Vector3(0f,0.47f,0f);                
		AnimalsPositions[InsectsAnimals.Mosquito.ToString()] = new Vector3(-0.2f,0.42f,0f);            
		AnimalsPositions[InsectsAnimals.Grasshopper.ToString()] = new Vector3(0.04f,0.29f,0f);      
		AnimalsPositions[InsectsAnimals.Bee.ToString()] = new Vector3(-0.37f,0.33f,0f);               
		AnimalsPositions[InsectsAnimals.Beetle.ToString()] = new Vector3(0.25f,0.67f,0f);            
		AnimalsPositions[InsectsAnimals.Cricket.ToString()] = new Vector3(-0.25f,0.49f,0f);          
		AnimalsPositions[InsectsAnimals.Ant.ToString()] = new Vector3(0.09f,0.42f,0f);          
		AnimalsPositions[InsectsAnimals.Spider.ToString()] = new Vector3(0.04f,0.45f,0f);

		// Ice offsets are much larger than the others, up to -6.55 in x and 6.46 in y for
		// PolarBear. These animals also hold most of the scale entries below.
		AnimalsPositions[IceAnimals.Penguin.ToString()] = new Vector3(0.71f,3.69f,0f);
		AnimalsPositions[IceAnimals.Orca.ToString()] = new Vector3(-4.78f,4.78f,0f);
		AnimalsPositions[IceAnimals.PolarBear.ToString()] = new Vector3(-6.55f,6.46f,0f);
		AnimalsPositions[IceAnimals.ArcticFox.ToString()] = new Vector3(-2.37f,4.22f,0f);
		AnimalsPositions[IceAnimals.Seal.ToString()] = new Vector3(-3.09f,5.1f,0f);
		AnimalsPositions[IceAnimals.SeaLion.ToString()] = new Vector3(-0.10f,1.99f,0f);
		AnimalsPositions[IceAnimals.SnowshoeHare.ToString()] = new Vector3(-2.41f,4.85f,0f);
		AnimalsPositions[IceAnimals.Walrus.ToString()] = new Vector3(0.65f,0.22f,0f);
		AnimalsPositions[IceAnimals.Whale.ToString()] = new Vector3(-5.13f,5.65f,0f);
		AnimalsPositions[IceAnimals.Reindeer.ToString()] = new Vector3(-4.34f,5.6f,0f);


		// Scales keep z at 1 so only x and y change, and x equals y in every entry so proportions
		// hold. Elephant's (1, 1, 1) gives the same result as the Vector3.one default.
		AnimalsScales	[JungleAnimals.Elephant	.ToString()]	=	new Vector3	(1.0f,1.0f,1f);  
		AnimalsScales	[JungleAnimals.Crocodile.ToString()]	=	new Vector3	(0.7f,0.7f,1f);
		AnimalsScales	[JungleAnimals.Hippo	.ToString()]	=	new Vector3	(0.8f,0.8f,1f);

		AnimalsScales	[FarmAnimals.Peacock.ToString()]	=	new Vector3	(0.8f,0.8f,1f);

		// Every ice animal except Penguin gets a general scale below 1, from 0.4 for Reindeer to
		// 0.9 for Walrus; Penguin falls back to Vector3.one.
		AnimalsScales[IceAnimals.Orca.ToString()]			=	new Vector3	(0.7f,0.7f,1f);
		AnimalsScales[IceAnimals.PolarBear.ToString()]		=	new Vector3	(0.8f,0.8f,1f);
		AnimalsScales[IceAnimals.ArcticFox.ToString()]		=	new Vector3	(0.6f,0.6f,1f);
		AnimalsScales[IceAnimals.Seal.ToString()]			=	new Vector3	(0.7f,0.7f,1f);
		AnimalsScales[IceAnimals.SeaLion.ToString()]		=	new Vector3	(0.7f,0.7f,1f);
		AnimalsScales[IceAnimals.SnowshoeHare.ToString()]	=	new Vector3	(0.7f,0.7f,1f);
		AnimalsScales[IceAnimals.Walrus.ToString()]			=	new Vector3	(0.9f,0.9f,1f);
		AnimalsScales[IceAnimals.Whale.ToString()]			=	new Vector3	(0.7f,0.7f,1f);
		AnimalsScales[IceAnimals.Reindeer.ToString()]		=	new Vector3	(0.4f,0.4f,1f);
	}

	/// <summary>
	/// Fills the match-it tables for a subset of animals: the ice animals through ToString, the
	/// rest through string literals. Any name not written here gets the getters' defaults.
	/// </summary>
	private static void InitAnimalsMatchItCorrections(){
		
		AnimalsMatchItPositions["Elephant"] = new Vector3(0f,00f,0f);
		AnimalsMatchItPositions["Lion"] = new Vector3(0f,-5.5f,0f);
		AnimalsMatchItPositions["Monkey"] = new Vector3(0f,-2f,0f);            
		AnimalsMatchItPositions["Giraffe"] = new Vector3(0f,-5.5f,0f);            
		AnimalsMatchItPositions["Bear"] = new Vector3(0f,-5.5f,0f);               
		                                               
		AnimalsMatchItPositions["Chicken"] = new Vector3(0f,-3f,0f);
		AnimalsMatchItPositions["Cow"] = new Vector3(0f,-3.5f,0f);   
		AnimalsMatchItPositions["Pig"] = new Vector3(0f,-3f,0f); 
		AnimalsMatchItPositions["Horse"] = new Vector3(0f,-6f,0f);  
		                                               
		
		AnimalsMatchItPositions["Fox"] = new Vector3(-1f,-3f,0f);      
		AnimalsMatchItPositions["Beaver"] = new Vector3(-1f,-3f,0f);  
		AnimalsMatchItPositions["Panda"] = new Vector3(0f,-3.5f,0f);  
		AnimalsMatchItPositions["Raccoon"] = new Vector3(0f,-3.5f,0f);
		
		
		AnimalsMatchItPositions["Frog"] = new Vector3(0f,-5f,0f);       
		AnimalsMatchItPositions["Mouse"] = new Vector3(0f,-4f,0f);    
		AnimalsMatchItPositions["Parrot"] = new Vector3(0f,-3f,0f);  
		AnimalsMatchItPositions["Dog"] = new Vector3(0f,-4f,0f);    
		                                               
		                                               
		AnimalsMatchItPositions["Mosquito"] = new Vector3(-1f,-3f,0f);                     
		AnimalsMatchItPositions["Bee"] = new Vector3(-1f,-3f,0f);  
		AnimalsMatchItPositions["Spider"] = new Vector3(0f,-2.5f,0f);  
		AnimalsMatchItPositions["Ant"] = new Vector3(0f,-2.5f,0f);     
		// Writing "Ant" a second time with the same vector leaves a single entry. Indexer
		// assignment replaces the value instead of throwing, so the entry stays (0, -2.5, 0).
		AnimalsMatchItPositions["Ant"] = new Vector3(0f,-2.5f,0f);     
		                                               
		AnimalsMatchItPositions["Toucan"] = new Vector3(-1f,-3f,0f);  
		AnimalsMatchItPositions["Pelican"] = new Vector3(0f,-5f,0f);  
		AnimalsMatchItPositions["Flamingo"] = new Vector3(0f,-5f,0f);   
		AnimalsMatchItPositions["Hawk"] = new Vector3(0f,-3.5f,0f);     
		                                               
		AnimalsMatchItPositions["Star"] = new Vector3(0f,-3f,0f);     
		AnimalsMatchItPositions["Dolphin"] = new Vector3(1f,-4f,0f);    
		AnimalsMatchItPositions["Shark"] = new Vector3(0f,-3f,0f);     
		AnimalsMatchItPositions["Crab"] = new Vector3(0f,-3f,0f);   
		
		// Ice entries carry x offsets as well as y, and larger magnitudes than the y-only or
		// small-x offsets above, such as (-10.8, 7.6, 0) for Whale.
		AnimalsMatchItPositions[IceAnimals.Reindeer.ToString()] = new Vector3(-8.6f,3.65f,0f);	
		AnimalsMatchItPositions[IceAnimals.Penguin.ToString()] = new Vector3(1.5f,2f,0f);		
		AnimalsMatchItPositions[IceAnimals.Whale.ToString()] = new Vector3(-10.8f,7.6f,0f);		
		AnimalsMatchItPositions[IceAnimals.SnowshoeHare.ToString()] = new Vector3(-3.8f,4.3f,0f);
		                                               
		                                               
		// Elephant and SnowshoeHare have match-it positions but no entry in this table, so their
		// match-it scale is Vector3.one.
		AnimalsMatchItScales["Lion"] = new Vector3(2.1f,2.1f,1f);                              
		AnimalsMatchItScales["Bear"] = new Vector3(2.3f,2.3f,1f);                          
		AnimalsMatchItScales["Giraffe"] = new Vector3(1.6f,1.6f,1f);  
		AnimalsMatchItScales["Monkey"] = new Vector3(2.5f,2.5f,1f);                              
		                                               
		AnimalsMatchItScales["Chicken"] = new Vector3(2f,2f,1f);  
		AnimalsMatchItScales["Cow"] = new Vector3(2f,2f,1f);                              
		AnimalsMatchItScales["Pig"] = new Vector3(2f,2f,1f);                              
		AnimalsMatchItScales["Horse"] = new Vector3(1.9f,1.9f,1f);                             
		                                               
		
		AnimalsMatchItScales["Fox"] = new Vector3(2f,2f,1f);                              
		AnimalsMatchItScales["Beaver"] = new Vector3(2f,2f,1f);                        
		AnimalsMatchItScales["Panda"] = new Vector3(2f,2f,1f);                           
		AnimalsMatchItScales["Raccoon"] = new Vector3(2f,2f,1f);                          

		AnimalsMatchItScales["Frog"] = new Vector3(2f,2f,1f);                             
		AnimalsMatchItScales["Mouse"] = new Vector3(2f,2f,1f);                            
		AnimalsMatchItScales["Parrot"] = new Vector3(2f,2f,1f);                           
		AnimalsMatchItScales["Dog"] = new Vector3(2f,2f,1f);                              
		                                               
		                                               
		AnimalsMatchItScales["Mosquito"] = new Vector3(2f,2f,1f);                         
		AnimalsMatchItScales["Bee"] = new Vector3(2f,2f,1f);                              
		AnimalsMatchItScales["Spider"] = new Vector3(2f,2f,1f);                           
		AnimalsMatchItScales["Ant"] = new Vector3(2f,2f,1f);                            
		                                               
		AnimalsMatchItScales["Toucan"] = new Vector3(2f,2f,1f);                           
		AnimalsMatchItScales["Pelican"] = new Vector3(2f,2f,1f);                          
		AnimalsMatchItScales["Flamingo"] = new Vector3(1.9f,1.9f,1f);                          
		AnimalsMatchItScales["Hawk"] = new Vector3(2f,2f,1f);                            
		                                               
		AnimalsMatchItScales["Star"] = new Vector3(2f,2f,1f);                             
		AnimalsMatchItScales["Dolphin"] = new Vector3(2f,2f,1f);                          
		AnimalsMatchItScales["Shark"] = new Vector3(2f,2f,1f);                           
		AnimalsMatchItScales["Crab"] = new Vector3(2f,2f,1f);                             
		

		// Reindeer has the only match-it scale below 1, at 0.7. Its general scale in AnimalsScales
		// is 0.4, and each getter reads only its own table.
		AnimalsMatchItScales[IceAnimals.Reindeer.ToString()] = new Vector3(0.7f,0.7f,1f);	
		AnimalsMatchItScales[IceAnimals.Penguin.ToString()] = new Vector3(1.5f,1.5f,1f);	
		AnimalsMatchItScales[IceAnimals.Whale.ToString()] = new Vector3(1.5f,1.5f,1f);	

	}
}

}
