/*
 * Holds a scene as an ordered list of layers and forwards updating, drawing and object lookups to
 * those layers. The constructor registers the scene with SceneManager under a unique, non-empty
 * ID. The layer list exists only after Create, which also adds the first layer, so layer and
 * object methods assume Create has run. Each layer's Index mirrors its list position, so inserts,
 * deletes and moves re-number the layers that shift. Layers are drawn in list order, so a higher
 * index draws later and appears over lower ones, and object searches go from index 0 upward and
 * act on the first layer holding the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalreLin
{
    public abstract class Scene : Object
    {
        #region Member Variables
        /// <summary>
        /// Null until Create runs; Dispose uses that null to recognise a scene that was never
        /// created.
        /// </summary>
        protected List<SceneLayer> Layers { get; set; } = null;

        public int LayerCount => Layers.Count();
        /// <summary>
        /// Index of the topmost layer, or -1 when the list is empty.
        /// </summary>
        public int LastLayerIndex => LayerCount - 1;
        #endregion

        #region Abstracts
        public abstract void OnExit();
        public abstract void OnEnter();
        #endregion

        #region Constructor/Destructor
        public Scene(string id, string tag = "") : base(tag)
        {
            // Both checks run before ID is set and the scene is registered, so a rejected ID
            // leaves SceneManager unchanged.
            if (id == "") throw new Exception("Scene ID cannot be empty");
            if (SceneManager.SceneExists(id)) throw new Exception($"Scene \"{id}\" already exists");

            ID = new ID(id);
            SceneManager.AddScene(this);
        }

        ~Scene()
        {
            Destroy();
        }
        #endregion

        #region Member Methods
        /// <summary>
        /// Replaces any layer list with a new one holding a single empty layer at index 0;
        /// overrides need this setup before any layer or object method is used.
        /// </summary>
        public virtual void Create()
        {
            Layers = new List<SceneLayer>();
            AddNewLayer();
        }

        public override void Update()
        {
            // Layers update in list order, lowest index first.
            for (int i = 0; i < LayerCount; i++)
                Layers[i].Update();
        }

        public virtual void Draw()
        {
            // Every layer finishes its normal pass before any debug pass starts, so debug output
            // of lower layers still lands above the normal content of all layers.
            Layers.ForEach(l => l.Draw());

            if (Engine.IsDebugMode)
                Layers.ForEach(l => l.DrawDebug());
        }

        public override void Destroy() => Dispose();

        /// <summary>
        /// Destroys each layer, which destroys that layer's objects, then empties the list; Layers
        /// stays non-null but empty afterwards.
        /// </summary>
        public override void Dispose()
        {
            if (Layers == null) return; //never created

            for (int i = 0; i < LayerCount; i++)
            {
                Layers[i].Destroy();
                Layers[i] = null;
            }

            Layers.Clear();
        }

        #region Layer Methods
        public SceneLayer GetLayer(uint index)
        {
            // An out-of-range index gives null rather than throwing.
            if (index >= LayerCount) return null;

            return Layers[(int)index];
        }

        public void AddNewLayers(uint count)
        {
            for (int i = 0; i < count; i++)
                AddNewLayer();
        }

        /// <summary>
        /// Builds a layer owned by this scene and appends it on top.
        /// </summary>
        public SceneLayer AddNewLayer()
        {
            SceneLayer layer = new SceneLayer();
            layer.Create(this);

            return AddLayer(layer);
        }

        public SceneLayer AddNewLayer(uint index)
        {
            // An index at or past the end simply appends.
            if (index >= LayerCount) return AddNewLayer();

            SceneLayer layer = new SceneLayer();
            layer.Create(this);

            return AddLayer(layer, index);
        }

        public SceneLayer AddLayer(SceneLayer layer)
        {
            // The count before Add equals the position the layer will take, e.g. with 3 layers the
            // new one gets Index 3.
            layer.Index = (uint)LayerCount;
            Layers.Add(layer);
            return layer;
        }

        public SceneLayer AddLayer(SceneLayer layer, uint index)
        {
            if (index >= LayerCount) return AddLayer(layer);

            layer.Index = index;
            // Insert shifts later layers up by one, so only those from index + 1 need new numbers;
            // inserting at 1 into layers 0, 1, 2 makes the old 1 and 2 become 2 and 3.
            Layers.Insert((int)index, layer);
            UpdateLayerIndices((int)index + 1);

            return layer;
        }

        public void DeleteLayer(uint index)
        {
            if (index >= LayerCount) return;

            Layers[(int)index].Destroy();
            Layers.RemoveAt((int)index);

            // After RemoveAt the count has dropped by one, so an index equal to it means the last
            // layer was removed and no layer moved.
            if (index != LayerCount) UpdateLayerIndices((int)index);
        }

        public void DeleteLayer(SceneLayer layer)
        {
            if (!Layers.Contains(layer)) return;
            DeleteLayer((uint)Layers.IndexOf(layer));
        }

        public void MoveLayer(uint fromIndex, uint toIndex)
        {
            if (fromIndex >= LayerCount || toIndex >= LayerCount || fromIndex == toIndex) return;

            SceneLayer layer = Layers[(int)fromIndex];
            Layers.RemoveAt((int)fromIndex);
            // toIndex is a position in the list after removal: moving 0 to 2 in [A,B,C] gives
            // [B,C], then [B,C,A]. All indices are re-numbered because every layer between the two
            // positions shifts.
            Layers.Insert((int)toIndex, layer);
            
            UpdateLayerIndices();
        }

        public void MoveLayerDown(uint layerIndex, uint offset = 1)
        {
            // The target position goes to MathFunctions.Clamp with 0 and the last layer index as
            // bounds before the move.
            int newPosition = (int)MathFunctions.Clamp(0f, (int)(layerIndex - offset), LayerCount - 1);
            MoveLayer(layerIndex, (uint)newPosition);
        }

        public void MoveLayerUp(uint layerIndex, uint offset = 1)
        {
            int newPosition = (int)MathFunctions.Clamp(0f, (int)(layerIndex + offset), LayerCount - 1);
            MoveLayer(layerIndex, (uint)newPosition);
        }

        public void MoveLayerToBack(uint layerIndex) => MoveLayer(layerIndex, 0);
        public void MoveLayerToFront(uint layerIndex) => MoveLayer(layerIndex, (uint)LastLayerIndex);

        private void UpdateLayerIndices(int startingPoint = 0)
        {
            for (int i = startingPoint; i < LayerCount; i++)
                Layers[i].Index = (uint)i;
        }
        #endregion

        #region Scene Object Methods
        /// <summary>
        /// Without a layer index, new objects go on the last layer, the one drawn last.
        /// </summary>
        public T AddObject<T>(string tag = "") where T : Object => AddObject<T>((uint)LastLayerIndex, tag);

        /// <summary>
        /// Creation, tagging and parenting of the new object happen in
        /// SceneLayer.AddObject&lt;T&gt;.
        /// </summary>
        public T AddObject<T>(uint layerIndex, string tag = "") where T : Object => Layers[(int)layerIndex].AddObject<T>(tag);

        /// <summary>
        /// Removing only detaches the object from its layer; DestroyObject also destroys it.
        /// </summary>
        public void RemoveObject(Object obj)
        {
            int layerIndex = GetObjectLayerIndex(obj);
            if (layerIndex == -1) return;

            RemoveObject(obj, (uint)layerIndex);
        }

        public void RemoveObject(Object obj, uint layerIndex) => Layers[(int)layerIndex].RemoveObject(obj);

        public void DestroyObject(Object obj)
        {
            int layerIndex = GetObjectLayerIndex(obj);
            if (layerIndex == -1) return;

            DestroyObject(obj, (uint)layerIndex);
        }

        public void DestroyObject(Object obj, uint layerIndex) => Layers[(int)layerIndex].DestroyObject(obj);

        public void MoveObjectToLayer(Object obj, uint toIndex)
        {
            Object result = null;
            int layerIndex = 0;

            // The loop leaves layerIndex at the first layer holding the object, or at LayerCount
            // when none does, which the result == null check then catches.
            for (; layerIndex < LayerCount; layerIndex++)
            {
                result = Layers[layerIndex].GetObject(obj);
                if (result != null)
                    break;
            }
            if (result == null) return;
            if (layerIndex == toIndex) return;

            // RemoveObject clears the object's layer link and AddObject sets it to the target
            // layer.
            Layers[layerIndex].RemoveObject(obj);
            Layers[(int)toIndex].AddObject(result);
        }

        public void MoveObjectToBack(Object obj) => MoveObjectToLayer(obj, 0);

        public void MoveObjectToFront(Object obj) => MoveObjectToLayer(obj, (uint)LastLayerIndex);

        /// <summary>
        /// Returns the lowest layer index whose list contains obj, or -1 when no layer does.
        /// </summary>
        public int GetObjectLayerIndex(Object obj)
        {
            for (int i = 0; i < LayerCount; i++)
                if (Layers[i].GetObject(obj) != null)
                    return i;

            return -1;
        }

        /// <summary>
        /// Results are gathered in layer order, so objects from lower layers come first, and an
        /// empty tag means no tag filter. The per-layer overload gives null for a bad index,
        /// whereas this one returns a list that may be empty.
        /// </summary>
        public List<Object> GetObjects<T>(string tag = "")
        {
            List<Object> objs = new List<Object>();

            foreach (SceneLayer layer in Layers)
                objs.AddRange(layer.GetObjects<T>(tag));

            return objs;
        }

        public List<Object> GetObjects<T>(uint layerIndex, string tag = "") => layerIndex >= LayerCount ? null : Layers[(int)layerIndex].GetObjects<T>(tag);

        public Object GetObject(Object obj)
        {
            int layerIndex = GetObjectLayerIndex(obj);
            if (layerIndex == -1) return null;

            return GetObject((uint)layerIndex, obj);
        }

        public Object GetObject(uint layerIndex, Object obj)
        {
            if (layerIndex >= LayerCount) return null;
            if (!Layers[(int)layerIndex].Objects.Contains(obj)) return null;

            return Layers[(int)layerIndex].Objects[Layers[(int)layerIndex].Objects.IndexOf(obj)];
        }

        /// <summary>
        /// Returns the first match across all layers, so the lowest layer wins, or null when
        /// nothing matches.
        /// </summary>
        public Object GetObject<T>(string tag = "")
        {
            List<Object> objs = GetObjects<T>(tag);
            if (objs.Count() != 0) return objs.First();

            return null;
        }

        public Object GetObject<T>(uint layerIndex, string tag = "")
        {
            if (layerIndex >= LayerCount) return null;

            List<Object> objs = Layers[(int)layerIndex].GetObjects<T>(tag);
            if (objs.Count() != 0) return objs.First();

            return null;
        }

        public List<Object> GetObjectsByType<T>() => GetObjects<T>();

        public List<Object> GetObjectsByType<T>(uint layerIndex) => layerIndex >= LayerCount ? null : Layers[(int)layerIndex].GetObjects<T>();

        public List<Object> GetObjectsByTag(string tag)
        {
            List<Object> objs = new List<Object>();
            // An empty tag returns an empty list without searching.
            if (tag == "") return objs;

            foreach (SceneLayer layer in Layers)
                objs.AddRange(layer.GetObjectsByTag(tag));

            return objs;
        }

        public List<Object> GetObjectsByTag(uint layerIndex, string tag) => layerIndex >= LayerCount ? null : Layers[(int)layerIndex].GetObjectsByTag(tag);

        /// <summary>
        /// Layers are searched from index 0 and the first match is returned.
        /// </summary>
        public Object GetObjectByID(string id)
        {
            Object result = null;
            foreach (SceneLayer layer in Layers)
            {
                result = layer.GetObjectByID(id);
                if (result != null) return result;
            }

            return null;
        }

        public Object GetObjectByID(uint layerIndex, string id) => layerIndex >= LayerCount ? null : Layers[(int)layerIndex].GetObjectByID(id);
        #endregion
        #endregion
    }
}
