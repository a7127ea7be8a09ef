/*
 * Ring buffer of fixed capacity in which enqueueing onto a full queue overwrites the oldest item
 * instead of failing. _head marks the oldest item and _tail the next slot to write, with both
 * indices wrapping modulo Capacity. Count tracks how many slots between them are live.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BRASATEC.Shared.SpecializedCollections
{
    public class FixedSizeQueue<T> : IReadOnlyCollection<T>
    {
        private readonly T[] _buffer;
        private int _head;
        private int _tail;

        public FixedSizeQueue(int capacity)
        {
            if (capacity <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(capacity), "Capacity must be greater than zero.");
            }

            Capacity = capacity;
            _buffer = new T[capacity];
            _head = 0;
            _tail = 0;
            Count = 0;
        }

        public int Capacity { get; }

        public int Count { get; private set; }

        /// <summary>
        /// Example with capacity 3 holding a, b, c: enqueueing d writes slot 0 and moves _tail to
        /// 1. Because the queue is full, _head also moves to 1, so enumeration yields b, c, d.
        /// </summary>
        public void Enqueue(T item)
        {
            _buffer[_tail] = item;
            _tail = (_tail + 1) % Capacity;

            if (Count == Capacity)
            {
                _head = (_head + 1) % Capacity;
            }
            else
            {
                Count++;
            }
        }

        public T Dequeue()
        {
            if (Count == 0)
            {
                throw new InvalidOperationException("Queue is empty.");
            }

            var item = _buffer[_head];
            _head = (_head + 1) % Capacity;
            Count--;
            return item;
        }

        public T Peek()
        {
            if (Count == 0)
            {
                throw new InvalidOperationException("Queue is empty.");
            }

            return _buffer[_head];
        }

        /// <summary>
        /// Yields items from oldest to newest by wrapping indices forward from _head.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            for (var i = 0; i < Count; i++)
            {
                yield return _buffer[(_head + i) % Capacity];
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
