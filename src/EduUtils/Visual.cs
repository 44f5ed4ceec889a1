using System;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// The index of an ObjectSequence's current child; used like an int.
    /// </summary>
    public struct CurrentChildIndex : IComparable, IComparable<CurrentChildIndex>
    {
        public int Value;

        public CurrentChildIndex(int value)
        {
            Value = value;
        }

        public static implicit operator int(CurrentChildIndex index)
        {
            return index.Value;
        }

        public int CompareTo(CurrentChildIndex other)
        {
            return Value.CompareTo(other.Value);
        }

        public int CompareTo(object obj)
        {
            return Value.CompareTo(((CurrentChildIndex)obj).Value);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>
    /// Shows one of its children at a time.
    /// </summary>
    public class ObjectSequence : MonoBehaviour
    {
        public GameObject[] children;

        [SerializeField] private int currentChildIndex;

        public CurrentChildIndex CurrentChildIndex => new CurrentChildIndex(currentChildIndex);

        public GameObject CurrentChild => children[currentChildIndex];

        /// <summary>
        /// Activates the child at index and deactivates the others.
        /// </summary>
        public void setCurrentChildIndex(int index)
        {
            currentChildIndex = index;
            for (int i = 0; i < children.Length; i++)
            {
                children[i].SetActive(i == index);
            }
        }
    }

    /// <summary>
    /// A grid of cells: the transform's children in row order.
    /// </summary>
    public class GridRep : MonoBehaviour
    {
        public int rows;
        public int cols;

        /// <summary>
        /// The cells of one row.
        /// </summary>
        public GameObject[] this[int row]
        {
            get
            {
                GameObject[] cells = new GameObject[cols];
                for (int col = 0; col < cols; col++)
                {
                    cells[col] = transform.GetChild(row * cols + col).gameObject;
                }
                return cells;
            }
        }
    }

    public abstract class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);

        public event ParticlySystemDoneDelegate ParticleSystemDone;

        protected void RaiseParticleSystemDone()
        {
            ParticleSystemDone?.Invoke(this);
        }
    }

    /// <summary>
    /// On an effect: once its particle system is no longer alive, tells the listeners and destroys the object.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        private bool done;

        private void Update()
        {
            if (!done && !GetComponent<ParticleSystem>().IsAlive())
            {
                done = true;
                RaiseParticleSystemDone();
                Destroy(gameObject);
            }
        }
    }
}
