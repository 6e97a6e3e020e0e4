/*
 * Drives one conversation through the DialogueTrigger, NPC_Base and DialogueManager components,
 * pressing Z as a player would. After each press it checks the NPC's mark animator, the typed
 * text, the hero's MovingLock and the dialogue panel, so the order of presses and the frame counts
 * matter.
 */
using UnityEngine;
using Xunit;

public class DialogueTests : World
{
    [Fact]
    public void ZByAnNPCTypesTheDialogueShowsTheRestOfALineAndEndsIt()
    {
        Ground(-50, 0, 100);
        Zark zark = Scenes.MakeHero(0, 1);
        GameObject npc = Make("NPC", 1, 1);
        // A 3 by 2 trigger box around the NPC at x = 1 reaches the hero at x = 0, which turns the
        // mark on after one frame.
        Scenes.Box(npc, 3, 2, true);
        DialogueTrigger trigger = npc.AddComponent<DialogueTrigger>();
        trigger.dialogue = new Dialogue { name = "Elder", sentences = new[] { "Hello", "The bridge is out" } };
        Animator mark = Make("Mark", 0, 2, npc.transform).AddComponent<Animator>();
        npc.AddComponent<NPC_Base>().With("dialogueTrigger", trigger).With("DialogueMarkAnimator", mark);
        DialogueManager manager = Object.FindObjectOfType<DialogueManager>();
        Engine.Frame();
        Assert.True(mark.GetBool("IsActive"));

        Press(KeyCode.Z);
        Assert.Equal("Elder", manager.nameText.text);
        // Text is typed one letter a frame: "H" right after the press, "He" a frame later, and the
        // 55 frames below are enough for the rest of "Hello".
        Assert.Equal("H", manager.dialogueText.text);
        Engine.Frame();
        Assert.Equal("He", manager.dialogueText.text);
        Assert.True(zark.MovingLock);
        Assert.False(mark.GetBool("IsActive"));
        Assert.True(manager.DialogueInterface.activeSelf);

        Engine.Frames(55);
        Assert.Equal("Hello", manager.dialogueText.text);
        Press(KeyCode.Z);
        Engine.Frames(6);
        Assert.StartsWith("The", manager.dialogueText.text);
        Assert.NotEqual("The bridge is out", manager.dialogueText.text);
        Assert.True(zark.MovingLock);

        Press(KeyCode.Z); // mid-line: the whole last line, and the dialogue stays open
        Engine.Frames(6);
        Assert.Equal("The bridge is out", manager.dialogueText.text);
        Assert.True(manager.animator.GetBool("IsOpen"));
        Assert.True(zark.MovingLock);

        // Z on a fully shown last line closes the dialogue: IsOpen goes false, the lock lifts and
        // the panel hides within 3 frames.
        Press(KeyCode.Z);
        Engine.Frames(3);
        Assert.False(manager.animator.GetBool("IsOpen"));
        Assert.False(zark.MovingLock);
        Assert.False(manager.DialogueInterface.activeSelf);
    }
}
