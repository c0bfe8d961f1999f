#version 330 core
// The matrices are uploaded transposed, so they multiply a row vector from the right.
layout (location = 0) in vec3 aPosition;
layout (location = 8) in vec2 aTexCoord;

out vec2 texCoord;

uniform mat4 model;
uniform mat4 view;
uniform mat4 projection;

void main()
{
    texCoord = aTexCoord;
    gl_Position = vec4(aPosition, 1.0) * model * view * projection;
}
