/*
 * Carries a failed hosting-service call as one exception with a kind, a message for the user, and
 * per-field validation errors. FromProblemDetails maps an HTTP error response onto it: the status
 * code chooses the kind, and the problem details supply the message and field errors. Where the
 * response gives no usable text, DefaultMessage supplies a message for the kind. FieldErrors is
 * never null, so callers can look up a field without checking.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys.Models;

namespace BRASATEC.Desktop.Data.Lighthouse.Publishing.HostedSurveys
{
    /// <summary>
    /// A refused or failed Hosted Survey API call. The message is written for the user; the field
    /// errors hold the per-field validation messages, keyed by the request field name.
    /// </summary>
    [Serializable]
    public class HostedSurveysApiException : Exception
    {
        /// <summary>
        /// One shared empty dictionary stands in whenever no field errors are given.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, IReadOnlyList<string>> NoFieldErrors =
            new Dictionary<string, IReadOnlyList<string>>();

        public HostedSurveysApiException(
            HostedSurveysApiErrorKind kind,
            string message,
            IReadOnlyDictionary<string, IReadOnlyList<string>> fieldErrors = null,
            Exception innerException = null)
            : base(message, innerException)
        {
            Kind = kind;
            FieldErrors = fieldErrors ?? NoFieldErrors;
        }

        public HostedSurveysApiErrorKind Kind { get; }

        public IReadOnlyDictionary<string, IReadOnlyList<string>> FieldErrors { get; }

        /// <summary>
        /// Builds a forbidden error without a response; a null detail falls back to the kind's
        /// default message.
        /// </summary>
        public static HostedSurveysApiException Forbidden(string detail = null)
            => new HostedSurveysApiException(HostedSurveysApiErrorKind.Forbidden, detail ?? DefaultMessage(HostedSurveysApiErrorKind.Forbidden));

        /// <summary>
        /// Builds the exception for an error response: the kind comes from the HTTP status code,
        /// the message from the problem details (detail, else title), the field errors from its
        /// errors. Without problem details the kind's own message is used.
        /// </summary>
        public static HostedSurveysApiException FromProblemDetails(int statusCode, ProblemDetailsModel? problemDetails)
        {
            var kind = KindFromStatusCode(statusCode);

            // Whitespace-only text counts as missing, so the choice is detail, then title, then
            // the default. For example, a detail of "  " with a title of "Bad input" gives "Bad
            // input".
            var message = !string.IsNullOrWhiteSpace(problemDetails?.Detail)
                ? problemDetails.Detail
                : !string.IsNullOrWhiteSpace(problemDetails?.Title)
                    ? problemDetails.Title
                    : DefaultMessage(kind);

            // This stays null when there are no problem details or no errors, and the constructor
            // then substitutes the empty map. A field whose message list is null gets an empty
            // list instead.
            var fieldErrors = problemDetails?.Errors?
                .ToDictionary(
                    error => error.Key,
                    error => (IReadOnlyList<string>)(error.Value ?? new List<string>()));

            return new HostedSurveysApiException(kind, message, fieldErrors);
        }

        private static HostedSurveysApiErrorKind KindFromStatusCode(int statusCode)
        {
            // For example, 422 maps to Validation and 500 to Failure. This mapping never yields
            // Network; that kind comes only from the constructor.
            switch (statusCode)
            {
                case 400:
                case 422:
                    return HostedSurveysApiErrorKind.Validation;
                case 401:
                    return HostedSurveysApiErrorKind.Unauthenticated;
                case 403:
                    return HostedSurveysApiErrorKind.Forbidden;
                case 404:
                    return HostedSurveysApiErrorKind.NotFound;
                case 409:
                    return HostedSurveysApiErrorKind.Conflict;
                case 413:
                    return HostedSurveysApiErrorKind.PayloadTooLarge;
                default:
                    return HostedSurveysApiErrorKind.Failure;
            }
        }

        private static string DefaultMessage(HostedSurveysApiErrorKind kind)
        {
            // Failure and any other unlisted kind take the generic message at the end.
            switch (kind)
            {
                case HostedSurveysApiErrorKind.Network:
                    return "The hosting service couldn't be reached. Check the internet connection and try again.";
                case HostedSurveysApiErrorKind.Validation:
                    return "The hosting service didn't accept the request.";
                case HostedSurveysApiErrorKind.Unauthenticated:
                    return "Sign in to use survey hosting.";
                case HostedSurveysApiErrorKind.Forbidden:
                    return "Your account doesn't have access to this hosted survey.";
                case HostedSurveysApiErrorKind.NotFound:
                    return "That hosted survey no longer exists.";
                case HostedSurveysApiErrorKind.Conflict:
                    return "The hosted survey was changed elsewhere. Refresh and try again.";
                case HostedSurveysApiErrorKind.PayloadTooLarge:
                    return "The survey files are larger than the hosting service accepts.";
                default:
                    return "The hosting service couldn't complete the request.";
            }
        }
    }
}
