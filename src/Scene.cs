using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Zune.HD.Engine
{
    public class Scene
    {
        private string lastAddedNode = "";
        /// <summary>
        /// Set by SceneManager.AddScene, and copied into each node as it is added so the node can
        /// find its scene.
        /// </summary>
        public string addedAs = "";

        private Dictionary<string, Node> nodes;

        private string date;
        private string name;
        private string creator;

        /// <summary>
        /// Date of the creation.
        /// </summary>
        public string Date
        {
            get { return date; }
            set { date = value; }
        }

        /// <summary>
        /// Name of the scene.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Name of the creator of the scene.
        /// </summary>
        public string CreatorsName
        {
            get { return creator; }
            set { creator = value; }
        }

        /// <summary>
        /// The last added node.
        /// </summary>
        public Node LastAddedNode
        {
            // Throws if no node has been added, since the key is then empty.
            get { return nodes[lastAddedNode]; }
        }

        /// <summary>
        /// All added nodes in string, node.
        /// </summary>
        public Dictionary<string, Node> Nodes
        {
            get { return nodes; }
        }

        /// <summary>
        /// Basic initialization of the scene.
        /// </summary>
        public Scene()
        {
            name = "Untitled";
            date = DateTime.Now.ToString();
            // Default creator text, written to every file that is saved unless it is changed.
            CreatorsName = "Developer <developer@mail.example>";

            nodes = new Dictionary<string, Node>();
        }

        /// <summary>
        /// Basic draw method. Called from Engine.Draw().
        /// </summary>
        public void Draw()
        {
            foreach(var node in nodes)
            {
                node.Value.Draw();
            }
        }

        /// <summary>
        /// Basic update method. Called from Engine.Update().
        /// </summary>
        public void Update()
        {
            foreach (var node in nodes)
            {
                node.Value.Update();
            }
        }

        /// <summary>
        /// Clears scene from nodes.
        /// </summary>
        public void Clear()
        {
            nodes.Clear();
        }

        /// <summary>
        /// Adds node to scene with specific name.
        /// </summary>
        /// <param name="name">Name of the node.</param>
        /// <param name="n">Node to add to scene.</param>
        public void AddNode(string name, Node n)
        {
            // On a clash the numbering starts at 0: "a", then "a0", "a1", and so on until a free
            // name is found.
            int nnum = 0;
            bool added = false;
            string cname = name;

            while (!added)
            {
                if (!nodes.ContainsKey(cname))
                    added = true;
                else
                {
                    cname = name;
                    cname += nnum;
                    nnum++;
                }
            }

            n.addedAs = cname;
            // A node added before the scene is registered keeps an empty scene name, so
            // NameInScene cannot rename it.
            n.inScene = addedAs;
            nodes.Add(cname, n);
            lastAddedNode = cname;
        }

        public void RenameNode(string current, string newName)
        {
            // Throws if current is missing. Renaming to its own name changes nothing. If newName
            // already exists, Add throws before the node is removed, so it stays under its current
            // name.
            Node c = nodes[current];
            if (newName == current)
                return;
            nodes.Add(newName, c);
            nodes.Remove(current);
            c.addedAs = newName;
            if (lastAddedNode == current)
                lastAddedNode = newName;
        }

        /// <summary>
        /// Save scene to file from memory.
        /// </summary>
        /// <param name="path">Path to save.</param>
        public void SaveToFile(string path)
        {
            FileStream fs = new FileStream(path, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);

            // Layout: the count, then each field in its own block in dictionary order, then the
            // scene's name, date and creator. LoadFromFile reads it back in the same order.
            bw.Write(nodes.Count);

            foreach (string name in nodes.Keys)
            {
                bw.Write(name);
            }

            foreach (Node node in nodes.Values)
            {
                // BinaryWriter throws on a null string, so every node needs a texture name.
                bw.Write(node.Texture);
            }

            foreach (Node node in nodes.Values)
            {
                // Scale is written as a double; positions are cut to int, so fractions are lost.
                bw.Write((double)node.Scale);
            }

            foreach (Node node in nodes.Values)
            {
                bw.Write((int)node.Position.X);
            }

            foreach (Node node in nodes.Values)
            {
                bw.Write((int)node.Position.Y);
            }

            bw.Write(this.Name);
            bw.Write(this.Date);
            bw.Write(this.CreatorsName);

            bw.Close();
            fs.Dispose();
        }

        /// <summary>
        /// Load scene from file to memory.
        /// </summary>
        /// <param name="path">Path to the file.</param>
        public void LoadFromFile(string path)
        {
            // The old nodes are cleared before the file is read, so a read that fails leaves the
            // scene empty.
            nodes.Clear();

            // Disposed when the method ends, also when a read throws, so the file is not left open.
            using FileStream fs = new FileStream(path, FileMode.Open);
            BinaryReader br = new BinaryReader(fs);
            int nodecount = br.ReadInt32();

            List<string> names = new List<string>();
            List<string> textureNames = new List<string>();
            List<float> scales = new List<float>();
            List<int> posx = new List<int>();
            List<int> posy = new List<int>();

            for (int i = 0; i < nodecount; i++)
            {
                names.Add(br.ReadString());
            }

            for (int i = 0; i < nodecount; i++)
            {
                textureNames.Add(br.ReadString());
            }

            for (int i = 0; i < nodecount; i++)
            {
                scales.Add((float)br.ReadDouble());
            }

            for (int i = 0; i < nodecount; i++)
            {
                posx.Add(br.ReadInt32());
            }

            for (int i = 0; i < nodecount; i++)
            {
                posy.Add(br.ReadInt32());
            }

            string name = br.ReadString();
            string date = br.ReadString();
            string creator = br.ReadString();

            Name = name;
            Date = date;
            CreatorsName = creator;

            List<Microsoft.Xna.Framework.Vector2> positions = new List<Microsoft.Xna.Framework.Vector2>();

            for (int i = 0; i < nodecount; i++)
            {
                positions.Add(new Microsoft.Xna.Framework.Vector2(posx[i], posy[i]));
            }

            for (int i = 0; i < nodecount; i++)
            {
                // The textures must already be in TextureManager, or building the node throws.
                Node n = new Node(textureNames[i]);

                n.Position = positions[i];
                n.Scale = scales[i];

                // AddNode may give the node a suffixed name if the name is already taken.
                AddNode(names[i], n);
            }

            br.Close();
            fs.Dispose();
        }
    }
}
