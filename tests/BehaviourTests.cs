/*
 * Drives small standalone behaviours frame by frame and reads back what they change: material
 * texture offsets, animation playback, the loaded scene and a rigidbody's velocity and rotation.
 * Objects are built directly rather than through Place, and time advances through Host.Frame or
 * Frames.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BehaviourTests : Scene
    {
        static Renderer Shown(int materials)
        {
            var renderer = new GameObject("renderer").AddComponent<Renderer>();
            // Every slot gets its own Material, so an offset written to one slot cannot appear on
            // another.
            var shared = new Material[materials];
            for (int i = 0; i < materials; i++) shared[i] = new Material();
            renderer.materials = shared;
            return renderer;
        }

        [Fact]
        public void AnimatedOffsetStepsThroughTheGridAndHoldsTheLastFrameOnce()
        {
            var renderer = Shown(1);
            var flipbook = renderer.gameObject.AddComponent<AnimatedOffset>();
            flipbook.colCount = 2;
            flipbook.rowNumber = 1;
            flipbook.onlyOne = true;
            // A first frame of 0.25 s shows the first cell at offset (0, 0.25); the 0.5 x scale is
            // one column out of colCount 2.
            Host.Frame(0.25f);
            Assert.Equal(new Vector2(0, 0.25f), renderer.material.GetTextureOffset("_MainTex"));
            Assert.Equal(new Vector2(0.5f, 0.25f), renderer.material.GetTextureScale("_MainTex"));
            // After 0.1 s more, the second column (x 0.5) is shown.
            Host.Frame(0.1f);
            Assert.Equal(new Vector2(0.5f, 0.25f), renderer.material.GetTextureOffset("_MainTex"));
            // onlyOne keeps the last cell rather than wrapping back to x 0.
            Host.Frame(0.1f);
            Assert.Equal(new Vector2(0.5f, 0.25f), renderer.material.GetTextureOffset("_MainTex"));
        }

        [Fact]
        public void AnimatedUVsScrollsTheChosenMaterialWhileShown()
        {
            var renderer = Shown(2);
            var scroll = renderer.gameObject.AddComponent<AnimatedUVs>();
            scroll.materialIndex = 1;
            // Five frames at 0.1 s bring x to 0.5, a rate of 1 per second.
            Frames(5);
            renderer.enabled = false;
            Frames(5);
            Assert.Equal(0.5f, renderer.materials[1].GetTextureOffset("_MainTex").x, 4);
            renderer.enabled = true;
            Frames(1);
            // One visible 0.1 s frame moves x from 0.5 to 1.1, so the offset follows the total 1.1
            // s elapsed, including the frames spent hidden.
            Assert.Equal(1.1f, renderer.materials[1].GetTextureOffset("_MainTex").x, 4);
            // Slot 0 is untouched because materialIndex is 1.
            Assert.Equal(0, renderer.materials[0].GetTextureOffset("_MainTex").x);
        }

        [Fact]
        public void AnimatorOffsetPlayStartsTheAnimationLateUnlessItPlaysItself()
        {
            var animation = new GameObject("late").AddComponent<Animation>();
            animation.playAutomatically = false;
            animation.gameObject.AddComponent<AnimatorOffsetPlay>().offsetTime = 0.25f;
            var automatic = new GameObject("automatic").AddComponent<Animation>();
            automatic.gameObject.AddComponent<AnimatorOffsetPlay>().offsetTime = 0.25f;
            Frames(2);
            // 0.2 s has passed, which is short of the 0.25 s offset.
            Assert.False(animation.isPlaying);
            Frames(1);
            Assert.True(animation.isPlaying);
            // The second animation keeps its default playAutomatically, and the component does not
            // start it.
            Assert.False(automatic.isPlaying);
        }

        [Fact]
        public void SpadowaReloadsTheSceneOnF5()
        {
            int built = 0;
            // built counts scene builds: one for the LoadLevel here and one for the reload.
            Host.AddScene("level", () => { built++; new GameObject("reload").AddComponent<Spadowa>(); });
            Application.LoadLevel("level");
            Frames(2);
            Host.Hold(KeyCode.F5, true);
            Frames(3);
            // F5 held over three frames leads to exactly one more build.
            Assert.Equal(2, built);
        }

        [Fact]
        public void LevelButtonsLoadTheirScenes()
        {
            Host.AddScene("test 2", () => new GameObject("button").AddComponent<goto_mephi_level>());
            Host.AddScene("level_1", () => { });
            new GameObject("button").AddComponent<gotoTestData>();
            Frames(1);
            // The first button loads "test 2", whose own button carries the same label and leads
            // on to "level_1".
            Host.Click("go to test data");
            Frames(1);
            Assert.Equal("test 2", Application.loadedLevelName);
            Host.Click("go to test data");
            Frames(2);
            Assert.Equal("level_1", Application.loadedLevelName);
        }

        [Fact]
        public void BehTestQueuesAJumpForTheGroundAndTurnsOnTheRightButton()
        {
            var body = new GameObject("body").AddComponent<Rigidbody>();
            var test = body.gameObject.AddComponent<behTest>();
            Host.Hold(KeyCode.Mouse0, true);
            Frames(1);
            Host.Hold(KeyCode.Mouse0, false);
            Frames(1);
            // A left click, once released, leaves a jump queued and allowed.
            Assert.True(test.isJump && test.isCanJump);
            test.Jump();
            // Jump sets an upward velocity of 3 and clears both flags, so it cannot repeat until
            // the next click.
            Assert.Equal(3, body.velocity.y, 4);
            Assert.False(test.isJump || test.isCanJump);
            Host.Hold(KeyCode.Mouse1, true);
            // isRotate is true as soon as the right button is held, with no frame in between.
            Assert.True(test.isRotate);
            test.Rotate();
            Assert.Equal(5, body.transform.eulerAngles.y, 4);
        }
    }
}
