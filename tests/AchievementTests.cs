/*
 * Checks that each achievement component unlocks exactly when its condition holds, by reading the
 * unlocked state back from SteamAchieveManager or from the announced list. The constructor places
 * SteamAchieveManager, AchieveLocal, MapManager and ShopManager before any test body runs, so
 * their static instances exist when a check starts. Tests simulate collected items by adding names
 * straight into the managers' blueprint and gun lists between placements. Scene's constructor
 * resets the host and clears SteamStats, and xUnit builds a new instance for each test, so unlocks
 * and announcements do not carry over from one test to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quantized.Game.AchievementsUse;
using Quantized.Game.AchievementsUse.UI;
using Quantized.Game.SaveDatas.Achieve;
using Quantized.Game.SaveDatas.Map;
using Quantized.Game.SaveDatas.Shop;
using Quantized.Game.SteamAchievements;
using Quantized.Game.Units.Player;
using Steam;
using UnityEngine;
using Xunit;
using Names = Quantized.Game.SteamAchievements.SteamAchieveManager.AchieveNames;

namespace Tests
{
    public class AchievementTests : Scene
    {
        /// <summary>
        /// Holds every name raised by evtSetAchievement, in the order raised, so tests can prove an
        /// unlock is announced once and in which order.
        /// </summary>
        readonly List<Names> announced = new List<Names>();

        public AchievementTests()
        {
            // The handler is subscribed before any check is placed, so announcements from the very
            // first frame are recorded.
            Place<SteamAchieveManager>().evtSetAchievement += announced.Add;
            Place<AchieveLocal>();
            Place<MapManager>();
            Place<ShopManager>();
        }

        /// <summary>Places the check, lets it run 0.1 s after its start, and tells whether it unlocked.</summary>
        static bool Grants<T>(Names achievement, Action<T> wire = null) where T : Component, new()
        {
            Place<T>(wire);
            // Two default frames advance 0.2 s, which is past the 0.1 s delay, so a check that can
            // unlock has done so before the result is read.
            Frames(2);
            return SteamAchieveManager.instance.IsAchieve(achievement);
        }

        /// <summary>
        /// These are the managers' live lists, not copies, so names added here are what the checks
        /// read.
        /// </summary>
        static List<String> Blueprints { get { return MapManager.instance.allCollectBlueprintNames; } }
        static List<String> Guns { get { return ShopManager.instance.allCollectedGuns; } }

        [Fact]
        public void FirstKeyNeedsAnyBlueprint()
        {
            Action<AchieveFirstKey> wire = a => a.achievement = Names.firstKey;
            // With no blueprint collected the first placement must fail; after one name is added,
            // a second placement succeeds.
            Assert.False(Grants(Names.firstKey, wire));
            Blueprints.Add("door");
            Assert.True(Grants(Names.firstKey, wire));
        }

        [Fact]
        public void AllKeysNeedsTheirCount()
        {
            // allKeysCountMax is 2, so one blueprint ("door") falls short and a second ("gate")
            // reaches the count.
            Action<AchieveAllKeys> wire = a => { a.achievement = Names.allKeys; a.allKeysCountMax = 2; };
            Blueprints.Add("door");
            Assert.False(Grants(Names.allKeys, wire));
            Blueprints.Add("gate");
            Assert.True(Grants(Names.allKeys, wire));
        }

        [Fact]
        public void AllBlueprintsNeedsAMatchForEachListed()
        {
            // "bp_tower" is extra and does not help; only after "bp_gate" arrives does every
            // listed blueprint have a match.
            Action<AchieveAllBlueprints> wire = a => { a.achievement = Names.allBlueprints; a.allBlueprints = new[] { "bp_door", "bp_gate" }; };
            Blueprints.AddRange(new[] { "bp_door", "bp_tower" });
            Assert.False(Grants(Names.allBlueprints, wire));
            Blueprints.Add("bp_gate");
            Assert.True(Grants(Names.allBlueprints, wire));
        }

        [Fact]
        public void AllWeaponsNeedsEveryListedGun()
        {
            Action<AchieveAllWeapons> wire = a => { a.achievement = Names.allWeapons; a.allGuns = new[] { "pistol", "rifle" }; };
            Guns.Add("pistol");
            Assert.False(Grants(Names.allWeapons, wire));
            Guns.Add("rifle");
            Assert.True(Grants(Names.allWeapons, wire));
        }

        [Fact]
        public void TakeNewGunNeedsAGunBeyondTheBasicOnes()
        {
            // "pistol" is the only basic gun, so owning just it fails; "rifle" is not in basicGuns
            // and unlocks.
            Action<AchieveTakeNewGun> wire = a => { a.achievement = Names.takeNewGun; a.basicGuns = new[] { "pistol" }; };
            Guns.Add("pistol");
            Assert.False(Grants(Names.takeNewGun, wire));
            Guns.Add("rifle");
            Assert.True(Grants(Names.takeNewGun, wire));
        }

        [Fact]
        public void BothGunChecksUnlockInOneSceneAndTheShopKeepsItsGuns()
        {
            Guns.AddRange(new[] { "pistol", "rifle" });
            Place<AchieveTakeNewGun>(a => { a.achievement = Names.takeNewGun; a.basicGuns = new[] { "pistol" }; });
            Place<AchieveAllWeapons>(a => { a.achievement = Names.allWeapons; a.allGuns = new[] { "pistol", "rifle" }; });
            Frames(2);
            // The expected order is the order in which the two checks were placed.
            Assert.Equal(new[] { Names.takeNewGun, Names.allWeapons }, announced);
            // The checks must only read the shop's list: it still holds exactly the two guns, in
            // their original order.
            Assert.Equal(new[] { "pistol", "rifle" }, Guns);
        }

        [Fact]
        public void EveryCornerNeedsEachListedCornerStored()
        {
            Action<AchieveIKnowEveryCorner> wire = a => { a.achievement = Names.iKnowEveryCorner; a.cornersAchieve = new[] { Names.corner1, Names.corner2 }; };
            // Corners are unlocked directly through OnAchieve; the check needs every name in
            // cornersAchieve unlocked, so one of two is not enough.
            SteamAchieveManager.instance.OnAchieve(Names.corner1);
            Assert.False(Grants(Names.iKnowEveryCorner, wire));
            SteamAchieveManager.instance.OnAchieve(Names.corner2);
            Assert.True(Grants(Names.iKnowEveryCorner, wire));
        }

        [Fact]
        public void UserInAreaNeedsALivingPlayerInsideOnThePlayersLayer()
        {
            // The player starts dead at x = 11, inside the area, so the first frame must not
            // unlock.
            var guy = Place<Guy>(g => { g.isDie = true; g.transform.position = new Vector3(11, 0); });
            guy.gameObject.AddComponent<Collider2D>();
            guy.gameObject.layer = 8;
            var area = Place<AchieveUserInArea>(a =>
            {
                a.achievement = Names.corner3;
                a.area = new AchieveUserInArea.Area { position = new Vector2(10, 0), size = new Vector2(4, 2) };
            });
            Frames(1);
            // The gizmo cube is drawn centred on the area's position with its size, so the box
            // spans x 8 to 12 and y -1 to 1.
            Assert.Equal(new Vector3(10, 0), Gizmos.cubes.Single().Value[0]);
            Assert.Equal(new Vector3(4, 2), Gizmos.cubes.Single().Value[1]);
            guy.isDie = false;
            // Alive and inside but on layer 0, so still no unlock.
            guy.gameObject.layer = 0;
            Frames(1);
            guy.gameObject.layer = 8;
            // Back on layer 8 but at x = 15, past the box's right edge at 12.
            guy.transform.position = new Vector3(15, 0);
            Frames(1);
            Assert.Empty(announced);
            // (12, 1) is a corner of the box, so a point on its edge counts as inside.
            guy.transform.position = new Vector3(12, 1);
            Frames(2);
            Assert.Equal(new[] { Names.corner3 }, announced);
            // Once it has unlocked, the area's object is no longer active.
            Assert.False(area.gameObject.activeInHierarchy);
        }

        [Fact]
        public void AchieveUIShowsTheUnlockedAchievementsChildForItsTime()
        {
            // With showTime 0.3 s and 0.1 s frames, the popup is still shown after 0.2 s and
            // hidden by 0.4 s.
            var ui = Place<AchieveUI>(u => u.showTime = 0.3f);
            // The child is named after the achievement it shows.
            var popup = new GameObject("firstKey");
            popup.transform.parent = ui.transform;
            popup.SetActive(false);
            Frames(1);
            SteamAchieveManager.instance.OnAchieve(Names.firstKey);
            Assert.True(popup.activeInHierarchy);
            Frames(2);
            Assert.True(popup.activeInHierarchy);
            Frames(2);
            Assert.False(popup.activeInHierarchy);
        }

        [Fact]
        public void AnUnlockIsStoredLocallyAndOnSteamAndAnnouncedOnce()
        {
            SteamAchieveManager.instance.OnAchieve(Names.allKeys);
            // The second unlock of the same name must neither announce nor store anything again.
            SteamAchieveManager.instance.OnAchieve(Names.allKeys);
            Assert.Equal(new[] { Names.allKeys }, announced);
            Assert.Equal(new[] { "allKeys" }, AchieveLocal.instance.achievements);
            // stored is only filled by StoreStats, so this shows the manager both set and stored
            // the achievement.
            Assert.Equal(new[] { "allKeys" }, SteamStats.stored);
            Assert.True(SteamAchieveManager.instance.IsAchieve(Names.allKeys));
        }
    }
}
