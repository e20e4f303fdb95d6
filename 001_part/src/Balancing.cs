/*
 * Looks up fixed stats for an entity's type and pushes them into whichever of its Health,
 * Movement, AIPath and attack components are present, skipping any that are missing. The switch
 * only fills locals, and nothing reaches a component until the end of the method, so every stat is
 * applied in one pass. Every non-empty damage list built here has one entry per armor class, in
 * the order None, Light, Medium, Heavy, Hyper_Heavy, and each entry takes one or two numbers.
 */
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

static class Balancing {
  public static void Balance (Identity identity) {
    // Defaults for anything a case leaves out: armor None, health 0, speeds and spreads 0, empty
    // damage list. A type with no case gets all of them.
    Health.ArmorClass armor_class = Health.ArmorClass.None;
    // A new list is made on every call, so units balanced separately never share one damage list
    // object.
    List<Health.Damage> damages = new List<Health.Damage> ();
    float health = 0;
    float attack_speed = 0;
    float bullet_speed = 0;
    float bullet_spread = 0;
    float move_speed = 0;

    switch (identity.Get_Unit_Type ()) {
      // Soldier sets every value a ranged unit uses except spread, so Attack_Range receives a
      // spread of 0.
      case Identity.EntityType.Soldier: {
        armor_class = Health.ArmorClass.Light;
        health = 15;
        move_speed = 0.2f;
        attack_speed = 0.5f;
        bullet_speed = 6f;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 3, 4));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 2, 3));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 1, 2));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 0, 2));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      // SoldierHidden copies Soldier's damage table but sets no move speed, so Movement and
      // AIPath, if present, are given a maximum of 0.
      case Identity.EntityType.SoldierHidden: {
        armor_class = Health.ArmorClass.Light;
        health = 10;
        attack_speed = 0.5f;
        bullet_speed = 6;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 3, 4));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 2, 3));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 1, 2));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 0, 2));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      // SoldierBazooka's damage rises with armor, from 3 and 5 against None up to 40 against
      // Hyper_Heavy, while Soldier's falls toward 0.
      case Identity.EntityType.SoldierBazooka: {
        armor_class = Health.ArmorClass.Light;
        health = 10;
        move_speed = 0.15f;
        attack_speed = 3;
        bullet_speed = 3;
        bullet_spread = 0.15f;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 3, 5));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 5, 7));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 7, 10));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 10));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 40));
        break;
      }
      // bullet_spread only reaches Attack_Range. A unit with Attack_Melee never receives it.
      case Identity.EntityType.Grenadier: {
        armor_class = Health.ArmorClass.Light;
        health = 10;
        move_speed = 0.2f;
        // Fields are assigned in a different order here than in most cases. Only the final values
        // matter, because nothing is read until after the switch.
        bullet_speed = 0.666f;
        bullet_spread = 0.1f;
        attack_speed = 3;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 11, 13));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 5, 15));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 4, 7));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 10));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 10));
        break;
      }
      // Commando's bullet speed of 12 is the highest among cases that also set a move speed. Its
      // damage is large against None and Light and almost none against heavier armor.
      case Identity.EntityType.Commando: {
        armor_class = Health.ArmorClass.Light;
        health = 15;
        move_speed = 0.28f;
        attack_speed = 1;
        bullet_speed = 12;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 20, 25));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 15, 20));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 1, 2));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 1));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      // Noyi, Spy, Civil, Engineer, Harvester, Hovercraft, Chinook and Airplane build no damage
      // list, so an attack component on them would receive an empty list and attack speed 0.
      case Identity.EntityType.Noyi: {
        armor_class = Health.ArmorClass.None;
        health = 10;
        move_speed = 0.15f;
        break;
      }
      case Identity.EntityType.Spy: {
        armor_class = Health.ArmorClass.None;
        health = 10;
        move_speed = 0.24f;
        break;
      }
      // Turrets set no move speed, so any Movement or AIPath on them is capped at 0.
      // GunTurretMedium and GuardTower carry identical numbers, and changing one does not change
      // the other.
      case Identity.EntityType.GunTurretMedium: {
        armor_class = Health.ArmorClass.Heavy;
        health = 150;
        attack_speed = 4;
        bullet_speed = 3;
        bullet_spread = 0.15f;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 9999));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 500));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 250));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 50));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 5));
        break;
      }
      // GunTurretBig about doubles each GunTurretMedium damage value, such as 250 to 500 against
      // Medium, and raises health from 150 to 200.
      case Identity.EntityType.GunTurretBig: {
        armor_class = Health.ArmorClass.Heavy;
        health = 200;
        attack_speed = 4;
        bullet_speed = 3;
        bullet_spread = 0.15f;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 19999));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 1000));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 500));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 100));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 10));
        break;
      }
      // FlamethrowerTower has the smallest attack speed and bullet speed of any case, and it uses
      // fractional damage values such as 0.75 and 1 against None.
      case Identity.EntityType.FlamethrowerTower: {
        armor_class = Health.ArmorClass.Heavy;
        health = 150;
        attack_speed = 0.175f;
        bullet_speed = 0.35f;
        bullet_spread = 0.175f;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 0.75f, 1));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 0.5f, 0.75f));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 0.25f, 5));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 0));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      case Identity.EntityType.GuardTower: {
        armor_class = Health.ArmorClass.Heavy;
        health = 150;
        attack_speed = 4;
        bullet_speed = 3;
        bullet_spread = 0.15f;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 9999));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 500));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 250));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 50));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 5));
        break;
      }
      // Destroyer is the only Heavy-armored case that sets a move speed, and its attack_speed of 5
      // is the largest value here.
      case Identity.EntityType.Destroyer: {
        armor_class = Health.ArmorClass.Heavy;
        health = 1000;
        move_speed = 0.2f;
        attack_speed = 5;
        bullet_speed = 1;
        bullet_spread = 0.15f;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 9999));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 9999));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 500));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 150));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 25));
        break;
      }
      // Civil's health of 5 is the lowest of any type that sets a move speed.
      case Identity.EntityType.Civil: {
        armor_class = Health.ArmorClass.None;
        health = 5;
        move_speed = 0.2f;
        break;
      }
      // Dog, Screamer and BrainSpider set no bullet_speed. Only Init_Attack_Range takes a bullet
      // speed; Init_Attack_Melee does not.
      case Identity.EntityType.Dog: {
        armor_class = Health.ArmorClass.None;
        health = 9;
        move_speed = 0.32f;
        attack_speed = 1;
        // Against None the Dog deals 250, ten times its Light value of 25.
        damages.Add (new Health.Damage (Health.ArmorClass.None, 250));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 25));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 1));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 0));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      // Humvee is the only moving Medium-armored type that sets damage values.
      case Identity.EntityType.Humvee: {
        armor_class = Health.ArmorClass.Medium;
        health = 75;
        move_speed = 0.3f;
        attack_speed = 0.5f;
        bullet_speed = 3;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 100));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 10));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 5));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 1));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      case Identity.EntityType.Hovercraft: {
        armor_class = Health.ArmorClass.Medium;
        health = 75;
        move_speed = 0.5f;
        break;
      }
      case Identity.EntityType.Chinook: {
        armor_class = Health.ArmorClass.Medium;
        health = 100;
        move_speed = 0.7f;
        break;
      }
      // Airplane's health of 40000 is far above every other entry, and its move speed of 1.0 is
      // the highest here.
      case Identity.EntityType.Airplane: {
        armor_class = Health.ArmorClass.Medium;
        health = 40000;
        move_speed = 1.0f;
        break;
      }
      // WatchTowerShort and WatchTowerLong share every value, including bullet speed 15, the
      // highest of any case. Nothing in this method tells the two apart.
      case Identity.EntityType.WatchTowerShort: {
        armor_class = Health.ArmorClass.Medium;
        health = 150;
        attack_speed = 1;
        bullet_speed = 15;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 10));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 4));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 2));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 1));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      case Identity.EntityType.WatchTowerLong: {
        armor_class = Health.ArmorClass.Medium;
        health = 150;
        attack_speed = 1;
        bullet_speed = 15;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 10));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 4));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 2));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 1));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      case Identity.EntityType.Engineer: {
        armor_class = Health.ArmorClass.None;
        health = 10;
        move_speed = 0.16f;
        break;
      }
      case Identity.EntityType.Harvester: {
        armor_class = Health.ArmorClass.Medium;
        health = 175;
        move_speed = 0.2f;
        break;
      }
      // Worm builds a damage list but sets no attack or bullet speed, so an attack component
      // receives 0 for both. Health and move speed are set after the list, which does not change
      // the result.
      case Identity.EntityType.Worm: {
        armor_class = Health.ArmorClass.None;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 10, 15));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 15, 20));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 1));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 0));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        health = 30;
        move_speed = 0.2f;
        break;
      }
      // Mutant's move speed of 0.1 is the lowest set anywhere here, and it has a single value of 5
      // against None.
      case Identity.EntityType.Mutant: {
        armor_class = Health.ArmorClass.Light;
        health = 15;
        move_speed = 0.1f;
        attack_speed = 1;
        bullet_speed = 6;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 5));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 2, 3));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 1, 2));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 0));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      // Screamer and BrainSpider differ only in health (20 and 15), move speed (0.32 and 0.38) and
      // their Medium entry.
      case Identity.EntityType.Screamer: {
        armor_class = Health.ArmorClass.None;
        health = 20;
        move_speed = 0.32f;
        attack_speed = 1;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 25));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 10, 15));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 0, 1));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 0));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      case Identity.EntityType.BrainSpider: {
        armor_class = Health.ArmorClass.None;
        health = 15;
        move_speed = 0.38f;
        attack_speed = 1;
        damages.Add (new Health.Damage (Health.ArmorClass.None, 25));
        damages.Add (new Health.Damage (Health.ArmorClass.Light, 10, 15));
        damages.Add (new Health.Damage (Health.ArmorClass.Medium, 1, 2));
        damages.Add (new Health.Damage (Health.ArmorClass.Heavy, 0));
        damages.Add (new Health.Damage (Health.ArmorClass.Hyper_Heavy, 0));
        break;
      }
      // From here on, structures and props set only armor and health. Move speed stays 0, and any
      // attack component on them gets an empty list and speed 0.
      case Identity.EntityType.Refinery: {
        armor_class = Health.ArmorClass.Medium;
        health = 200;
        break;
      }
      case Identity.EntityType.CommandCenter: {
        armor_class = Health.ArmorClass.Medium;
        health = 200;
        break;
      }
      case Identity.EntityType.TowerWardenclyffe: {
        armor_class = Health.ArmorClass.Medium;
        health = 100;
        break;
      }
      case Identity.EntityType.BarracksEAO: {
        armor_class = Health.ArmorClass.Medium;
        health = 100;
        break;
      }
      case Identity.EntityType.WarFactory: {
        armor_class = Health.ArmorClass.Medium;
        health = 150;
        break;
      }
      case Identity.EntityType.PowerPlant: {
        armor_class = Health.ArmorClass.Medium;
        health = 100;
        break;
      }
      case Identity.EntityType.Silo: {
        armor_class = Health.ArmorClass.Medium;
        health = 100;
        break;
      }
      case Identity.EntityType.Laboratory: {
        armor_class = Health.ArmorClass.Medium;
        health = 100;
        break;
      }
      case Identity.EntityType.Radar: {
        armor_class = Health.ArmorClass.Medium;
        health = 100;
        break;
      }
      case Identity.EntityType.Church: {
        armor_class = Health.ArmorClass.Light;
        health = 75;
        break;
      }
      case Identity.EntityType.House: {
        armor_class = Health.ArmorClass.Light;
        health = 50;
        break;
      }
      // Barrel's health of 1 is the lowest of any case; only a type with no case gets less, namely
      // 0.
      case Identity.EntityType.Barrel: {
        armor_class = Health.ArmorClass.Light;
        health = 1;
        break;
      }
      case Identity.EntityType.Bridge: {
        armor_class = Health.ArmorClass.Medium;
        health = 100;
        break;
      }
      // BarricadesHeavy shares the health of 15 with the sandbag and wired-fence barricades, and
      // only its Medium armor sets it apart.
      case Identity.EntityType.BarricadesHeavy: {
        armor_class = Health.ArmorClass.Medium;
        health = 15;
        break;
      }
      case Identity.EntityType.BarricadesSandBags: {
        armor_class = Health.ArmorClass.Light;
        health = 15;
        break;
      }
      case Identity.EntityType.BarricadesWheels: {
        armor_class = Health.ArmorClass.Light;
        health = 5;
        break;
      }
      case Identity.EntityType.BarricadesWiredFence: {
        armor_class = Health.ArmorClass.Light;
        health = 15;
        break;
      }
      case Identity.EntityType.BarricadesWoodFence: {
        armor_class = Health.ArmorClass.Light;
        health = 5;
        break;
      }
      case Identity.EntityType.SuperMap_Exit: {
        armor_class = Health.ArmorClass.Medium;
        health = 200;
        break;
      }
      case Identity.EntityType.Trolley: {
        armor_class = Health.ArmorClass.Light;
        health = 10;
        break;
      }
      case Identity.EntityType.GasTank: {
        armor_class = Health.ArmorClass.Light;
        health = 5;
        break;
      }
      case Identity.EntityType.Satellite_Dish: {
        armor_class = Health.ArmorClass.Light;
        health = 5;
        break;
      }
      case Identity.EntityType.PowerPole: {
        armor_class = Health.ArmorClass.Light;
        health = 5;
        break;
      }
      case Identity.EntityType.RobotArm: {
        armor_class = Health.ArmorClass.Light;
        health = 5;
        break;
      }
      case Identity.EntityType.Hut: {
        armor_class = Health.ArmorClass.Light;
        health = 5;
        break;
      }
      case Identity.EntityType.Tent: {
        armor_class = Health.ArmorClass.Light;
        health = 5;
        break;
      }
      case Identity.EntityType.PowerGenerator: {
        armor_class = Health.ArmorClass.Light;
        health = 5;
        break;
      }
    }

    // TryGetComponent looks only on the Identity's own GameObject, so stats go to components
    // beside it and not to children or parents.
    if (identity.TryGetComponent<Health> (out Health health_component)) {
      health_component.Init (health, armor_class);
    }
    // Movement and AIPath are both set, so a type that has both gets the same speed in each.
    if (identity.TryGetComponent<Movement> (out Movement movement)) {
      movement.Set_Max_Speed (move_speed);
    }
    if (identity.TryGetComponent<AIPath> (out AIPath aipath)) {
      // The Pathfinding library's AIPath takes its speed cap from the public maxSpeed field.
      aipath.maxSpeed = move_speed;
    }
    // Melee takes precedence. A unit with both attack components only gets Init_Attack_Melee, and
    // its bullet speed and spread are dropped.
    if (identity.TryGetComponent<Attack_Melee> (out Attack_Melee melee_attack)) {
      melee_attack.Init_Attack_Melee (damages, attack_speed);
    } else if (identity.TryGetComponent<Attack_Range> (out Attack_Range range_attack)) {
      // Ranged units get all four values. Bullet speed and spread come from the case, or stay 0 if
      // the case set none.
      range_attack.Init_Attack_Range (damages, attack_speed, bullet_speed, bullet_spread);
    }
  }
}
