/*
 * Chains predicate and message pairs into a singly linked list, and each link can run the whole
 * list from its head. AddValidation links a new validator after the current one and returns it, so
 * further calls are made on the returned value. Calling it twice on the same instance replaces the
 * earlier link.
 */
using System;
using Common.Infrastructure.Interfaces;

namespace Common.Infrastructure
{
    public class SequentialValidator : IValidator
    {
        private SequentialValidator _nextValidator;
        private SequentialValidator _firstValidator;
        private Func<bool> _validationPredicate;
        private string _message;

        public SequentialValidator(Func<bool> validation, string message)
        {
            _validationPredicate = validation;
            _message = message;
            _firstValidator = this;
        }

        private SequentialValidator(Func<bool> validation, string message, SequentialValidator firstValidator)
            : this(validation, message)
        {
            _firstValidator = firstValidator;
        }

        public IValidator AddValidation(Func<bool> validation, string message)
        {
            var validator = new SequentialValidator(validation, message, _firstValidator);
            _nextValidator = validator;

            return _nextValidator;
        }

        /// <summary>
        /// Starts from the first link whichever instance it is called on, and stops at the first
        /// false predicate. With results true, false, true, only the second message is shown, false
        /// is returned, and the third predicate never runs.
        /// </summary>
        public bool Validate(Action<string> displayError)
        {
            var currentValidator = _firstValidator;
            do
            {
                bool result = currentValidator._validationPredicate();
                if (result)
                {
                    currentValidator = currentValidator._nextValidator;
                }
                else
                {
                    displayError(currentValidator._message);
                    return false;
                }
            }
            while (currentValidator != null);

            return true;
        }
    }
}
