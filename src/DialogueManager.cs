/*
 * Runs a dialogue box: StartDialogue queues the lines and shows the first one. Each
 * DisplayNextSentense call either shows the next line letter by letter or, if typing is still
 * going on, completes the current line at once. The animator's IsOpen flag opens and closes the
 * box. A state-exit behaviour calls the static toggle for the interface object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class DialogueManager : MonoBehaviour
{
    public Text nameText;
    public Text dialogueText;
    public GameObject DialogueInterface;
    public Animator animator;
    private Queue<string> sentences;
    public bool IsSentenceFinished=true;
    /// <summary>
    /// Holds the line being typed so a skip can show it whole.
    /// </summary>
    string GlSentence=string.Empty;
    void Start()
    {
        sentences = new Queue<string>();
    }
    public void StartDialogue(Dialogue dialogue)
    {
        animator.SetBool("IsOpen", true);
        nameText.text = dialogue.name;
        sentences.Clear();
        // A line still being typed belongs to the old dialogue, so the new one starts afresh.
        IsSentenceFinished = true;
        foreach(string sentense in dialogue.sentences)
        {
            sentences.Enqueue(sentense);
        }
        DisplayNextSentense();
    }
    public void DisplayNextSentense()
    {
        // Example: pressing twice on one line first completes its text, and the second press
        // dequeues the next line.
        if (IsSentenceFinished) {
            if (sentences.Count == 0)
            {
                EndDialogue();
                return;
            }
            string sentense = sentences.Dequeue();
            GlSentence = sentense;
            IsSentenceFinished = false;

            // Stops any earlier typer so two coroutines do not write into dialogueText at once.
            StopAllCoroutines();
            StartCoroutine(TypeSentense(sentense));  
        }
        else
        {
            StopAllCoroutines();
            dialogueText.text = GlSentence;
            IsSentenceFinished = true;
        }
    }
    /// <summary>
    /// Adds one character per frame, so a 30-character line takes 30 frames.
    /// </summary>
    IEnumerator TypeSentense(string sentence)
    {
        dialogueText.text = string.Empty;
        foreach(char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            yield return null;
        }
        IsSentenceFinished = true;
        StopAllCoroutines();
    }
    public static void DialogueInterfaceActivate() {
        // Requires a scene object named DialogueManager.
        GameObject.Find("DialogueManager").GetComponent<DialogueManager>().DialogueInterfaceActivate0();
    }
    public void DialogueInterfaceActivate0() { 
        DialogueInterface.SetActive(!DialogueInterface.activeSelf);
    }
    public void EndDialogue()
    {
        // Only clears IsOpen; lines still queued remain until the next StartDialogue clears them.
        animator.SetBool("IsOpen", false);
    }
}
