using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Peltevel.Common;
using Peltevel.Common.ErrorTypes;
using Peltevel.Interfaces;

namespace Peltevel.Ft.Worksites {
    public static class Dto {

        /// <summary>
        /// A worksite as the store keeps it and the edit card fills it in.
        /// </summary>
        public class WorksiteDto : IRecord<WorksiteDto> {

            public string NameValue { get; set; }

            public override void CopyProperties<T>(ref T recordToUpdate) {
                recordToUpdate.NameValue = NameValue;
            }
        }

        private static FSharpResult<Worksite, ValidationFailure> ConvertName(WorksiteDto dto) {
            FSharpResult<String15, ValidationFailure> name = String15Module.create(dto.NameValue);
            return name.IsError
                ? FSharpResult<Worksite, ValidationFailure>.NewError(name.ErrorValue)
                : FSharpResult<Worksite, ValidationFailure>.NewOk(new Worksite(new WorksiteId(dto.Id), name.ResultValue));
        }

        /// <summary>
        /// For a stored record: its Id must be set and its name must make a String15.
        /// </summary>
        public static class Parse {
            public static FSharpResult<Worksite, ValidationFailure> AndConvertToWorksite(WorksiteDto dto) =>
                dto.Id == Guid.Empty
                    ? FSharpResult<Worksite, ValidationFailure>.NewError(new ValidationFailure("The worksite has no Id.", ValidationFailureType.EmptyId))
                    : ConvertName(dto);
        }

        /// <summary>
        /// For what the user typed: the Id is given only at save, so only the name is checked.
        /// </summary>
        public static class Validate {
            public static FSharpResult<Worksite, ValidationFailure> AndConvertToWorksite(WorksiteDto dto) => ConvertName(dto);

            /// <summary>
            /// The name's messages while the user types, as MudTextField's Validation takes them.
            /// </summary>
            public static Func<string, IEnumerable<string>> WorksiteNameImmediateValidation { get; } = name => {
                FSharpResult<String15, ValidationFailure> result = String15Module.create(name);
                return result.IsError ? new[] { result.ErrorValue.Text } : Array.Empty<string>();
            };
        }
    }
}
