// Stand-in for the dialogue asset that EnemyController walks (VIDE_Assign, VIDE_Data and its
// NodeData), which no registry serves; written from EnemyController's calls. The file format is
// this stand-in's own: a JSON list of nodes, the first one the start. An NPC node has comments,
// extraData and link; a player node has comments and links, one a comment. A missing link (-1)
// ends the dialogue.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>Names the dialogue file, under Resources/Dialogues/, that the boss assigns.</summary>
public class VIDE_Assign : MonoBehaviour
{
    public string dialogueName;
}

public class VIDE_Data : MonoBehaviour
{
    public class NodeData
    {
        public bool isEnd;
        public bool currentIsPlayer;
        public string[] playerComments = new string[0];
        public int selectedOption;
        public string extraData = string.Empty;
        public string[] npcComment = new string[0];
        public int npcCommentIndex;
    }

    private class Node
    {
        public string[] comments = new string[0];
        public string extraData = string.Empty;
        public int link = -1;
        public int[] links;
    }

    public NodeData nodeData;
    public bool isLoaded;

    private Node[] nodes;
    private Node current;

    public void BeginDialogue(VIDE_Assign assign)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Dialogues", assign.dialogueName + ".json");
        nodes = JsonSerializer.Deserialize<Node[]>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
        GoTo(0);
        isLoaded = true;
    }

    /// <summary>
    /// An NPC node goes on to its next comment, then along its link; a player node along the link
    /// of selectedOption.
    /// </summary>
    public void Next()
    {
        if (nodeData.isEnd)
            return;
        if (!nodeData.currentIsPlayer && nodeData.npcCommentIndex < nodeData.npcComment.Length - 1)
            nodeData.npcCommentIndex++;
        else
            GoTo(nodeData.currentIsPlayer ? current.links[nodeData.selectedOption] : current.link);
    }

    public void EndDialogue()
    {
        isLoaded = false;
    }

    private void GoTo(int index)
    {
        if (index < 0 || index >= nodes.Length)
        {
            nodeData = new NodeData { isEnd = true };
            return;
        }
        current = nodes[index];
        bool player = current.links != null;
        nodeData = new NodeData
        {
            currentIsPlayer = player,
            playerComments = player ? current.comments : new string[0],
            npcComment = player ? new string[0] : current.comments,
            extraData = current.extraData
        };
    }
}
