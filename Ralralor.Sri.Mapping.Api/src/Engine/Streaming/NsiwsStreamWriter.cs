/*
 * Writes an NSI web service entity as one JSON object through the shared CommonStreamWriter. It
 * holds the id, names, parent id and detail links, followed by the connection settings; a null
 * entity writes nothing.
 */
namespace Ralralor.Sri.Mapping.Api.Engine.Streaming
{
    using System;

    internal class NsiwsStreamWriter : AbstractEntityStreamingWriter
    {
        private readonly CommonStreamWriter commonWriter;
        public NsiwsStreamWriter(CommonStreamWriter commonWriter)
        {
            if (commonWriter == null)
            {
                throw new ArgumentNullException(nameof(commonWriter));
            }
            this.commonWriter = commonWriter;
        }

        public override void Write(Model.NsiwsEntity entity)
        {
            if (entity != null)
            {
                using (this.commonWriter.WriteStartObject())
                {
                    this.commonWriter.WriteEntityId(entity);
                    this.commonWriter.WriteSimpleNameable(entity);
                    this.commonWriter.WriteParentId(entity);
                    this.commonWriter.WriteDetailsLinks(entity);
                    // Technology, url and username go through TryWrite, while proxy is always
                    // written with WriteProperty.
                    this.commonWriter.TryWrite("technology", entity.Technology);
                    this.commonWriter.TryWrite("url", entity.Url);
                    this.commonWriter.TryWrite("username", entity.UserName);
                    this.commonWriter.WriteProperty("proxy", entity.Proxy);
                }
            }
        }

    }
}
