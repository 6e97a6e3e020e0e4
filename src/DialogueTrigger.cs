/*
 * Dialogue holds a speaker name and its lines as set in the Inspector. DialogueTrigger passes
 * start, advance and end requests to a DialogueManager.
 */
using UnityEngine;
[System.Serializable] public class Dialogue
{
    public string name;
    [TextArea(3,10)]
    public string[] sentences;
}
public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;
    public void TriggerDialogue()
    {
        // Each call searches the scene and uses the first DialogueManager found.
        FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
    }
    public void DisplayNextSentenseInDialogue()
    {
        FindObjectOfType<DialogueManager>().DisplayNextSentense();
    }
    public void UnTriggerDialogue()
    {
        FindObjectOfType<DialogueManager>().EndDialogue();
    }
}
