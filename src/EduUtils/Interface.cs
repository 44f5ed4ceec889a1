/*
 * Base game class that records each question as a list of answers, each flagged right or wrong,
 * and turns the wrong ones into stars when the game ends. RegisterAnswer and IsUniqueBadAnswer act
 * on the latest question, so RegisterQuestion must come first. Calling them before any question
 * indexes -1 and throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Interface
{
    public enum CGExitType
    {
        bad_performance = 0,
        finished = 1
    }

    /// <summary>
    /// Base of every game: keeps a record of the questions and answers and awards stars at the end.
    /// </summary>
    public abstract class StarsMainGameScript<T> : MonoBehaviour
    {
        protected bool gameIsDead;

        private class Answer
        {
            public T value;
            public bool isCorrect;
        }

        /// <summary>
        /// One inner list per registered question, in order.
        /// </summary>
        private readonly List<List<Answer>> questions = new List<List<Answer>>();

        private List<Answer> OpenQuestion => questions[questions.Count - 1];

        protected void RegisterQuestion()
        {
            questions.Add(new List<Answer>());
        }

        protected void RegisterAnswer(T answer = default, bool isCorrect = true)
        {
            OpenQuestion.Add(new Answer { value = answer, isCorrect = isCorrect });
        }

        /// <summary>
        /// False when the open question already holds this answer as a wrong one.
        /// </summary>
        protected bool IsUniqueBadAnswer(T answer)
        {
            foreach (Answer a in OpenQuestion)
            {
                // Uses T's default equality, so reference types compare by their Equals.
                if (!a.isCorrect && EqualityComparer<T>.Default.Equals(a.value, answer))
                {
                    return false;
                }
            }
            return true;
        }

        protected void die(CGExitType exitType)
        {
            // The flag is set before scoring, for every exit type.
            gameIsDead = true;

            int stars = 0;
            if (exitType == CGExitType.finished)
            {
                int wrong = 0;
                // Every wrong answer counts, including a repeat of the same wrong answer within
                // one question.
                foreach (List<Answer> question in questions)
                {
                    foreach (Answer a in question)
                    {
                        if (!a.isCorrect)
                        {
                            wrong++;
                        }
                    }
                }
                // 0 wrong gives 3 stars, 1 gives 2, and 2 or more give 1. bad_performance keeps 0.
                stars = System.Math.Max(1, 3 - wrong);
            }

            // The result is only written to the log.
            Debug.Log("Game over: " + exitType + ", stars: " + stars);
        }
    }
}
