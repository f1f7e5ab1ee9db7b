/*
 * Checks a subject through reflection: it reads the ValidationAttribute instances on the subject's
 * class and on its public instance properties and fields, and turns each rule that the current
 * value breaks into an Error result. Validate walks the class first and then the members in the
 * order reflection returns them, and CheckMember filters on group and runs each rule. IsValid
 * checks a single member, named by a lambda, against one attribute type. ThrowIfNotValid builds on
 * Validate and raises every finding at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Steentoets.Specification.Validation
{
    /// <summary>
    /// Checks the validation attributes on an object's class, properties and fields, and gives
    /// an error for each rule that its value breaks.
    /// </summary>
    public static class Validator
    {
        /// <summary>
        /// Reflects over typeof(T), not over the runtime type, so a subclass passed as its base
        /// type is checked only on the base members. A null subject gives an empty list.
        /// </summary>
        public static IEnumerable<ValidationResult> Validate<T>(T subject, ValidationGroup group = null)
        {
            var results = new List<ValidationResult>();
            if (subject == null)
            {
                return results;
            }

            // Attributes on the class itself receive the whole subject as their value.
            CheckMember(subject, typeof(T), () => subject, group, results);
            foreach (var member in typeof(T).GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                var property = member as PropertyInfo;
                var field = member as FieldInfo;
                if (property != null || field != null)
                {
                    // The value is read through a delegate, so a member is only read when it
                    // carries a matching attribute.
                    CheckMember(subject, member, () => property != null ? property.GetValue(subject) : field.GetValue(subject), group, results);
                }
            }

            return results;
        }

        /// <summary>
        /// The UnaryExpression case covers value-type members, which the compiler boxes into a
        /// Convert node, as in h =&gt; h.GatAantal. This method ignores groups, and a member
        /// without a TAttribute counts as valid, because All is true on an empty sequence. A lambda
        /// that is not a member access throws InvalidCastException.
        /// </summary>
        public static bool IsValid<T, TAttribute>(T subject, Expression<Func<T, object>> property) where TAttribute : ValidationAttribute
        {
            var body = property.Body as UnaryExpression;
            var member = (MemberExpression) (body != null ? body.Operand : property.Body);
            var value = property.Compile()(subject);
            return member.Member.GetCustomAttributes<TAttribute>(true).All(attribute => attribute.IsValid(value));
        }

        /// <summary>
        /// A null group checks every attribute. The texts are joined with newlines into a single
        /// ArgumentException.
        /// </summary>
        public static void ThrowIfNotValid<T>(T subject, ValidationGroup group)
        {
            var results = Validate(subject, group).ToList();
            if (results.Any())
            {
                throw new ArgumentException(string.Join(Environment.NewLine, results.Select(r => r.Text)));
            }
        }

        private static void CheckMember(object subject, MemberInfo member, Func<object> getValue, ValidationGroup group, List<ValidationResult> results)
        {
            foreach (var attribute in member.GetCustomAttributes<ValidationAttribute>(true))
            {
                // With a group, only attributes whose GroupName equals the group's Name are
                // checked, so an attribute with no GroupName is skipped.
                if (group != null && attribute.GroupName != group.Name)
                {
                    continue;
                }

                // The value is read again for each attribute on the member.
                var value = getValue();
                if (!attribute.IsValid(value))
                {
                    // The subject is formatted with ToString, so a class without an override shows
                    // its full type name, as in "Steentoets.Data.Hole: de waarde -1 van GatAantal
                    // ...".
                    results.Add(new ValidationResult
                    {
                        MessageType = ValidationResultType.Error,
                        Subject = subject,
                        Text = string.Format("{0}: de waarde {1} van {2} voldoet niet aan {3}.", subject, value, member.Name, attribute.GetType().Name)
                    });
                }
            }
        }
    }
}
